/*
 * Unlocks the first gate, in level list order, that the player has not unlocked yet, passing a
 * required count of 3 to UnlockGate. Saving, the stars refresh and the opened-gate popup happen
 * only when the unlock succeeds.
 */
using UnityEngine;

public class UnlockGateCommand : strange.extensions.command.impl.EventCommand 
{

    [Inject]
    public IPlayerData PlayerData { get; set; }
    [Inject]
    public ILevelList LevelList { get; set; }
    [Inject]
    public IParseTracker ParseTracker { get; set; }

    /// <summary>
    /// Passed to UnlockGate as its required friend count.
    /// </summary>
    private const int REQUIRED_FRIENDS_COUNT = 3;

    public override void Execute()
    {
        int gateId = -1;
        foreach(LevelConfig config in LevelList)
        {
            if(config.Id == config.IdGate && !PlayerData.IsGateUnlocked(config.Id))
            {
                gateId = config.Id;
                break;
            }
        }

        // A gateId of -1 means no locked gate was found, so UnlockGate is not called.
        if (gateId!= -1 && PlayerData.UnlockGate(gateId, REQUIRED_FRIENDS_COUNT))
        {
            ParseTracker.TrackGateUnlock();
            Branono.ServiceLocator.Instance.Insights.TrackEvent(110004, null);
            // Save & refresh credit
            dispatcher.Dispatch(DataEvents.SaveGameDatas);
            dispatcher.Dispatch(DataEvents.RefreshStars, PlayerData.Stars);
            dispatcher.Dispatch(PopupEvents.DisplayOpenedGatePopup, gateId);

            //Adjust
            dispatcher.Dispatch(AdjustEvent.TRACK_LEVEL);
        }
    }
}
