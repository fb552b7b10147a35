/*
 * Sends the HUD the stored record for the level id carried as an int in the event's data.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.mediation.impl;

public class GetLevelRecord : EventCommand {

    [Inject]
    public IPlayerData PlayerData { get; set; }

    [Inject]
    public ILevelList LevelList { get; set;}

    public override void Execute()
    {
        int levelId = (int)evt.data;

        int record = PlayerData.GetLevelRecord(levelId);

        // A three-star level with no stored record reports its configured distance instead of 0.
        if(record == 0 && PlayerData.GetLevelStars(levelId) == 3)
        {
            record = LevelList.GetLevelDataById(levelId).Distance;
        }

        dispatcher.Dispatch(HUDGameEvent.RefreshRecord, record);
    }
}
