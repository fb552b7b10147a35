/*
 * Relays between the menu cloud view and the shared dispatcher. Star and friend-list refreshes
 * update the view, and a closed unlock-gate popup triggers its unlock animation. The view's
 * challenge and unlock-popup events are dispatched again on the shared dispatcher with the same
 * payload. Every listener added in OnRegister is removed in OnRemove, and the view is never
 * cleared here.
 */
using strange.extensions.mediation.impl;
public class MenuCloudMediator : EventMediator
{
    [Inject]
    public MenuCloudView View { get; set; }

    public MenuCloudMediator()
    {

    }

    // This is run for all mediators when the context builds!!
    public override void OnRegister()
    {
        base.OnRegister();
        View.Initialize();
        dispatcher.AddListener(DataEvents.RefreshStars, OnStarsUpdated);
        dispatcher.AddListener(DataEvents.RefreshFriendList, OnRefreshFriendList);
        dispatcher.AddListener(PopupEvents.CloseUnlockGatePopup, OnCloseUnlockGatePopup);
        View.dispatcher.AddListener(PopupEvents.LaunchPopupChallenge, OnButtonClick);
        View.dispatcher.AddListener(PopupEvents.DisplayUnlockPopup, OnDisplayUnlockGatepopup);
    }

    void OnCloseUnlockGatePopup(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
    {
        // The payload must be a boxed int; any other payload makes the cast throw.
        View.playAnimationUnlockGate((int)evt.data);
    }
    void OnRefreshFriendList()
    {
        View.RefreshUserPicture();
    }

    void OnButtonClick(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
    {
        // Records a tracking event through the service locator's Insights before the challenge
        // popup is requested.
        Branono.ServiceLocator.Instance.Insights.TrackEvent(150040, null, -1);
        dispatcher.Dispatch(PopupEvents.DisplayChallengePopup, evt.data);
    }

    void OnStarsUpdated(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
    {
        // The star count must arrive as a boxed int, as in the unlock-gate handler.
        View.UpdateStars((int)evt.data);
    }

    void OnDisplayUnlockGatepopup(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
    {
        dispatcher.Dispatch(PopupEvents.DisplayUnlockPopup, evt.data);
    }

    public override void OnRemove()
    {
        View.dispatcher.RemoveListener(PopupEvents.LaunchPopupChallenge, OnButtonClick);
        View.dispatcher.RemoveListener(PopupEvents.DisplayUnlockPopup, OnDisplayUnlockGatepopup);
        dispatcher.RemoveListener(PopupEvents.CloseUnlockGatePopup, OnCloseUnlockGatePopup);
        dispatcher.RemoveListener(DataEvents.RefreshStars, OnStarsUpdated);
        dispatcher.RemoveListener(DataEvents.RefreshFriendList, OnRefreshFriendList);
        base.OnRemove();
    }
}
