/*
 * Reacts to interstitial ad callbacks. After a failed load or a dismissal it asks, through the
 * cross-context dispatcher, for a new interstitial. A dismissal first tells the injected media
 * model that one was shown. Load events and the other ad events do nothing.
 */
using UnityEngine;

using Branono;

public class MediaDelegate : IMoPubDelegate, IMediaDelegate {
  
  #region Injection

  [Inject]
  public IMediaModel MediaModel {get;set;}

  [Inject(strange.extensions.context.api.ContextKeys.CROSS_CONTEXT_DISPATCHER)]
  public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher CrossDispatcher { get; set; }

  #endregion


  #region IMediaDelegate implementation

  public void OnInterstitialLoadedEvent () {
  }

  public void OnInterstitialFailedEvent () {
    CrossDispatcher.Dispatch(MediaEvent.LOAD_INTERSTITIAL);
  }

  public void OnInterstitialDismissedEvent () {
    this.MediaModel.InterstitialDidDisplay();
    CrossDispatcher.Dispatch(MediaEvent.LOAD_INTERSTITIAL);
  }
  #endregion
  #region IMoPubDelegate implementation
  public void OnAdLoadedEvent () {
  }
  public void OnAdFailedEvent () {
  }
  #endregion
}
