/*
 * Restarts play by loading GameScene again and then dispatching DESTROY_BANNER; it needs no
 * injected data, so nothing must be bound for it.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher;
using strange.framework.api;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using GoogleAnalyticsV4;
using Branono.Services;
	public class RestartCommand : EventCommand
	{
		
		public override void Execute () {
        Application.LoadLevel("GameScene");
		dispatcher.Dispatch(MediaEvent.DESTROY_BANNER);

    }
}
