/*
 * Plays the reward sound and fills the view on registration. When the view's own dispatcher
 * signals DisplayGaragePopup, it tracks an Insights event and redispatches on the shared
 * dispatcher as DisplayGaragePopupAndItem, carrying the item's type so the garage opens on that
 * tab.
 */
using System;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using Branono;

public class NewItemPopupMediator : EventMediator {
  [Inject]
  public NewItemPopupView View { get; set; }

  [Inject]
  public ISoundManager Sound { get; set; }

  public override void OnRegister() {
    base.OnRegister();
    View.Initialize();
    Sound.PlaySoundFX("reward", false);
    View.dispatcher.AddListener(PopupEvents.DisplayGaragePopup, this.OnDisplayGarage);
    View.UpdateItem();
  }

  private void OnDisplayGarage() {
    ServiceLocator.Instance.Insights.TrackEvent(150080, null, -1);
    this.dispatcher.Dispatch(PopupEvents.DisplayGaragePopupAndItem, View.Item.Type);
  }

  public override void OnRemove() {
    View.dispatcher.RemoveListener(PopupEvents.DisplayGaragePopup, this.OnDisplayGarage);
    View.Clear();
    base.OnRemove();
  }
}
