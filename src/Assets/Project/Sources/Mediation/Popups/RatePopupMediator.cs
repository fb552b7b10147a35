/*
 * Relays the view's FacebookLikeOrRateIt event from the view's dispatcher to the shared one. The
 * listener is attached before base registration and initialization, and is removed before the view
 * is cleared.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

public class RatePopupMediator : EventMediator {
  [Inject]
  public RatePopupView View { get; set; }

  public override void OnRegister() {
    View.dispatcher.AddListener(PopupEvents.FacebookLikeOrRateIt, OnClickRateIt);
    base.OnRegister();
    View.Initialize();
  }

  private void OnClickRateIt() {
    this.dispatcher.Dispatch(PopupEvents.FacebookLikeOrRateIt);
  }

  public override void OnRemove() {
    View.dispatcher.RemoveListener(PopupEvents.FacebookLikeOrRateIt, OnClickRateIt);
    View.Clear();
    base.OnRemove();
  }
}
