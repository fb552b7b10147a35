/*
 * Sends the current level's data to popups. When all of that level's challenges are complete, a
 * record is sent first.
 */
using UnityEngine;

public class GetLevelCommand : strange.extensions.command.impl.EventCommand 
{
	[Inject]
	public ILevelData LevelData {get; set;}
    [Inject]
    public IPlayerData Data { get; set; }

	public override void Execute()
	{
        if (Data.HasCompletedAllChallenges(LevelData.LevelConfig.Id))
        {
            int record = Data.GetLevelRecord(LevelData.LevelConfig.Id);
            // Takes the larger value, so a record of 300 and a distance of 500 send 500.
            record = record > LevelData.LevelConfig.Distance ? record : LevelData.LevelConfig.Distance;
            dispatcher.Dispatch(PopupEvents.RefreshRecord, record);
        }
		dispatcher.Dispatch(PopupEvents.RefreshLevelData, LevelData);
	}
}
