/*
 * Publishes the continue price: the balancing value once balancing data is filled, otherwise the
 * constant fallback of 20.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.command.impl;

public class GetCostRevivalCommand : EventCommand {
    [Inject]
    public IBalancingData BalancingData { get; set; }
    public override void Execute()
    {
        int cost = BalancingData.IsFilled ? BalancingData.ContinueHardCreditCost : Constants.CONTINUE_HARDCREDIT_COST;
        dispatcher.Dispatch(PopupEvents.RefreshCostRevival, cost);
    }
}
