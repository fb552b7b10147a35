/*
 * Only opens the in-app purchase popup, by dispatching its event.
 */
using UnityEngine;

public class BuyLifeCommand : strange.extensions.command.impl.EventCommand
{
	public override void Execute()
	{
		dispatcher.Dispatch(PopupEvents.DisplayInAppPopup);
	}
}
