/*
 * Sends the player's stored gate unlock ids to the friends gate popup as one event.
 */
using UnityEngine;

public class InitUnlockGateValuesCommand : strange.extensions.command.impl.EventCommand
{

	[Inject]
	public IPlayerData PlayerData{ get; set; }

	public override void Execute ()
	{
		dispatcher.Dispatch(PopupEvents.RefreshFriendsGatePopup, PlayerData.GateUnlockIds);
	}
	
}
