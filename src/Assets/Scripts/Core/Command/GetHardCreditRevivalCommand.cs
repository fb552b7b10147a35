/*
 * Sends the player's current hard-credit balance on the RefreshHardRevivalCredit event for
 * listeners to display.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.command.impl;

public class GetHardCreditRevivalCommand : EventCommand {
    [Inject]
    public IPlayerData Data { get; set; }

    public override void Execute()
    {
        dispatcher.Dispatch(DataEvents.RefreshHardRevivalCredit,Data.HardCredit);
    }
}
