/*
 * Publishes the game controller's RecordSoftCredits value to listeners on the RefreshRewardRecord
 * popup event.
 */
using UnityEngine;
using strange.extensions;
using strange.extensions.mediation.impl;
using strange.extensions.command.impl;

public class RefreshRewardRecordCommand : EventCommand {
    [Inject]
    public IGameController Game{ get; set; }

    public override void Execute()
    {
        dispatcher.Dispatch(PopupEvents.RefreshRewardRecord,Game.RecordSoftCredits);
    }
}
