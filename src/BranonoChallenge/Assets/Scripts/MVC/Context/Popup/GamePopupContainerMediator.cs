/*
 * Listens on the context dispatcher for CloseInAppPopup and ClosePausePopup and forwards each to
 * the matching close method on the popup container view. The view is initialized on registration
 * and cleared on removal.
 */
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;

public class GamePopupContainerMediator : EventMediator
{
    [Inject]
    public GamePopupContainerView View { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();

        View.Initialize();

        dispatcher.AddListener(PopupEvents.CloseInAppPopup, OnCloseInAppPopup);

        dispatcher.AddListener(PopupEvents.ClosePausePopup, OnClosePausePopup);
    }

    private void OnClosePausePopup()
    {
        View.ClosePausePopup();
    }

    private void OnCloseInAppPopup()
    {
        View.CloseInAppPopup();
    }

    public override void OnRemove()
    {
        // Both listeners go before Clear, so a late close event cannot reach a cleared container.
        dispatcher.RemoveListener(PopupEvents.CloseInAppPopup, OnCloseInAppPopup);
        dispatcher.RemoveListener(PopupEvents.ClosePausePopup, OnClosePausePopup);

        View.Clear();

        base.OnRemove();
    }
}
