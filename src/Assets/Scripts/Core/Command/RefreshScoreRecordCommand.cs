/*
 * Publishes the current level's stored record, raised to the level's configured distance when that
 * distance is larger.
 */
using UnityEngine;
using strange.extensions;
using strange.extensions.mediation.impl;
using strange.extensions.command.impl;

public class RefreshScoreRecordCommand : EventCommand {
    [Inject]
    public ILevelData LevelData{ get; set; }

    [Inject]
    public IPlayerData PlayerData { get; set; }

    public override void Execute()
    {
        int record = PlayerData.GetLevelRecord(LevelData.LevelConfig.Id);
        // For example, a stored record of 800 with a distance of 1000 sends 1000, while a record
        // of 1200 stays 1200.
        if( LevelData.LevelConfig.Distance > 
            PlayerData.GetLevelRecord(LevelData.LevelConfig.Id))
        {
            record = LevelData.LevelConfig.Distance;
        }

        dispatcher.Dispatch(PopupEvents.RefreshScoreRecord, record);
    }
}
