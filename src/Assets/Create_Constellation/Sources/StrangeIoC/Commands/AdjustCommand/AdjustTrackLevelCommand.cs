/*
 * Reports the player's first empty level to the tracking model and ignores the event data.
 */
using UnityEngine;

public class AdjustTrackLevelCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IAdjustModel AdjustModel{ get; set; }

	[Inject]
	public IPlayerData PlayerData{ get; set; }

	public override void Execute ()
	{
		AdjustModel.TrackLevel (PlayerData.GetFirstEmptyLevel ());
	}
}
