/*
 * Returns to the menu by loading MenuScene, then dispatches DESTROY_BANNER for the ad banner.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.mediation.impl;
public class GoHomeCommand : EventCommand
	{
		public GoHomeCommand ()
		{

		}
		public override void Execute () {
        Application.LoadLevel("MenuScene");
        dispatcher.Dispatch(MediaEvent.DESTROY_BANNER);
    }
}
