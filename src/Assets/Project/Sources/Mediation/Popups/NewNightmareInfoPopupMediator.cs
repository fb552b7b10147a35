/*
 * Calls the view's Initialize on registration and its Clear on removal, so the view's setup
 * follows the mediator's lifetime.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

public class NewNightmareInfoPopupMediator : EventMediator {
  [Inject]
  public NewNightmareInfoPopupView View { get; set; }

  public override void OnRegister() {
    base.OnRegister();
    View.Initialize();
  }

  public override void OnRemove() {
    View.Clear();
    base.OnRemove();
  }
}
