/*
 * Ties the view's Initialize and Clear to the mediator's registration and removal, so setup
 * follows the mediator's lifetime.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

public class NewChallengeInfoPopupMediator : EventMediator {
  [Inject]
  public NewChallengeInfoPopupView View { get; set; }

  public override void OnRegister() {
    base.OnRegister();
    View.Initialize();
  }

  public override void OnRemove() {
    View.Clear();
    base.OnRemove();
  }
}
