/*
 * Sells a gate for soft credit, using the gate id from the event data. The id is checked against
 * the level list, and the price is discounted by how many gates are already unlocked. On success
 * the command saves, refreshes every counter and shows the opened-gate popup; a failed purchase
 * shows the in-app popup instead.
 */
using UnityEngine;
using System.Linq;

public class BuyGateCommand : strange.extensions.command.impl.EventCommand 
{
    [Inject]
    public IPlayerData PlayerData { get; set; }
    [Inject]
    public ILevelList LevelList { get; set; }
    [Inject]
    public IBalancingData BalancingData { get; set; }
    [Inject]
    public IParseTracker ParseTracker { get; set; }

    public override void Execute()
    {
        // Balancing values are used only once they are filled; before that the constants apply.
        int firstGatePrice = BalancingData.IsFilled ? BalancingData.FirstGateSoftCreditCost : Constants.FIRST_GATE_SOFTCREDIT_COST;
        int commonGatePrice = BalancingData.IsFilled ? BalancingData.CommonGateSoftCreditCost : Constants.COMMON_GATE_SOFTCREDIT_COST;
        bool isGateValid = false;
        int gateId = (int) evt.data;
        // Ends up holding the first gate in list order, which is priced as the first gate.
        int gateLevel = -1;
        foreach (LevelConfig config in LevelList)
        {
            // A level counts as a gate when its own id equals its gate id.
            if (config.Id == config.IdGate)
            {
                if (gateLevel == -1)
                {
                    gateLevel = config.Id;
                }
                if (gateId == config.Id)
                {
                    isGateValid = true;
                    break;
                }
            }
        }
        if (isGateValid)
        {
            // With 2 unlocked gates and GateReducePrice 0.1 the factor is 0.8.
            float reducePriceFactor = 1f - (PlayerData.GateUnlockIds.Count() * BalancingData.GateReducePrice);

            int softCost = gateLevel == gateId ? -firstGatePrice : -commonGatePrice;
            // The cast truncates toward zero, so a price of -100 with a factor of 0.85 becomes
            // -85.
            softCost = (int)(softCost * reducePriceFactor);

            if (PlayerData.BuyGate(gateId, softCost, 0))
            {
                Branono.ServiceLocator.Instance.Insights.TrackEvent(80004, Branono.InsightsTextDatasBuilder.Build(softCost.ToString()));
                ParseTracker.TrackGateUnlock();
                // Save & refresh credit
                dispatcher.Dispatch(DataEvents.SaveGameDatas);
                dispatcher.Dispatch(DataEvents.RefreshSoftCredit, PlayerData.SoftCredit);
                dispatcher.Dispatch(DataEvents.RefreshHardCredit, PlayerData.HardCredit);
                dispatcher.Dispatch(DataEvents.RefreshStars, PlayerData.Stars);

                dispatcher.Dispatch(PopupEvents.DisplayOpenedGatePopup, evt.data);

                //Adjust
                dispatcher.Dispatch(AdjustEvent.TRACK_LEVEL);
            }
            else
            {
                // A false result from BuyGate leads here, and the gate id is passed along.
                dispatcher.Dispatch(PopupEvents.DisplayInAppPopup, evt.data);
            }
        }
    }
}
