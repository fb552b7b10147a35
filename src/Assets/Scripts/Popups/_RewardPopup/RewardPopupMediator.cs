/*
 * Runs the reward popup. On registration it initializes the view and records an insights event
 * with a fixed id. It then forwards the view's EndGame event as EndGameCommand and its OG event
 * unchanged to the context dispatcher, and hides the banner. OnRemove drops both view listeners
 * and clears the view.
 */
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using Branono.Services;
using Branono;
using strange.extensions.dispatcher.eventdispatcher.api;

public class RewardPopupMediator : EventMediator {

	[Inject]
	public RewardPopupView View{ set; get; }
	
	[Inject]
	public ISoundManager Sound { set; get; }
	
	public override void OnRegister() {
		
		base.OnRegister();
		View.Initialize();
		
		ServiceLocator.Instance.Insights.TrackEvent (180001, null, -1);
		
		View.dispatcher.AddListener(PopupEvents.EndGame, OnGameEnd);
		View.dispatcher.AddListener(FBEvent.OG, OnOpenGraphReceived);
		
		dispatcher.Dispatch (MediaEvent.HIDE_BANNER);
		
	}
	
	void OnOpenGraphReceived(IEvent evt) {
		dispatcher.Dispatch(FBEvent.OG, evt.data);
	}
	
	private void OnGameEnd () {
		dispatcher.Dispatch(PopupEvents.EndGameCommand);
	}
	
	public override void OnRemove() {
		View.dispatcher.RemoveListener(PopupEvents.EndGame, OnGameEnd);
		View.dispatcher.RemoveListener(FBEvent.OG, OnOpenGraphReceived);
		View.Clear();
		base.OnRemove();
	}

}
