/*
 * Paid continue: the hard-credit price is deducted first, and only on success does the run resume,
 * with an analytics event, a gauge refill, the continue popup closed and the game theme restarted;
 * otherwise the in-app popup opens.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.command.impl;
using Branono;
public class RevivalBoneCommand : EventCommand {

    [Inject]
    public IGamePlayer GamePlayer { get; set; }

    [Inject]
    public IPlayerData Data { get; set; }

    [Inject]
    public IGauge Gauge { get; set; }

    [Inject]
    public IGameController Game { get; set; }

    [Inject]
    public IPopupContainer Popup { get; set; }

    [Inject]
    public ISoundManager Sound { get; set; }

    [Inject]
    public IBalancingData BalancingData { get; set; }

    public override void Execute()
    {
        // The price is passed negated, e.g. -20 at the default cost, and the returned bool chooses
        // the branch.
        if(Data.UpdateHardCredit(-(BalancingData.IsFilled ? BalancingData.ContinueHardCreditCost : Constants.CONTINUE_HARDCREDIT_COST)))
        {
            ServiceLocator.Instance.Insights.TrackEvent(80003,null,-1 );

            GamePlayer.Continue();
            Gauge.Refill(1000);
            dispatcher.Dispatch(PopupEvents.CloseContinueMiniPopup);
            Sound.PlayMusic("gameTheme",true);
        }
        else
        {
            Popup.InstantiatePopup (PopupEvents.InstantiateInAppPopup);
        }
    }
}
