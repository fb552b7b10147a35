/*
 * Consumes the HasCompletedLevel flag: when it is set, clears it and asks for the new-challenge
 * info popup, so one completion shows the popup once.
 */
using UnityEngine;

public class NewChallengeInfoCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IPlayerData PlayerData{ get; set; }

	public override void Execute ()
	{
		if(PlayerData.HasCompletedLevel)
		{
			PlayerData.HasCompletedLevel = false;
			dispatcher.Dispatch(PopupEvents.DisplayNewChallengeInfoPopup);
		}
	}
}
