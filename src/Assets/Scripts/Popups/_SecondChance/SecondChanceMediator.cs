/*
 * Mediates the second-chance popup. Replay dispatches the restart command, and Watch logs an
 * analytics event and asks for a video to play. The video result closes the view, and only a true
 * result logs another event and dispatches FreeRevival.
 */
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using Branono.Services;
using Branono;

public class SecondChanceMediator : EventMediator {

	[Inject]
	public SecondChanceView View{ set; get; }
	
	public override void OnRegister() {
		base.OnRegister();
		View.Initialize();
		
		dispatcher.AddListener(VideoEvent.Result, OnVideoResult);
		View.dispatcher.AddListener(PopupEvents.WatchButtonClick, OnWatchButtonClick);
		View.dispatcher.AddListener(PopupEvents.ReplayButtonClick, OnReplayButtonClick);

	}
	
	void OnReplayButtonClick()
	{
		dispatcher.Dispatch(PopupEvents.RestartGameCommand);
	}

	void OnWatchButtonClick () {
		ServiceLocator.Instance.Insights.TrackEvent(190000, null, -1);
		dispatcher.Dispatch (VideoEvent.Play);
	}

	void OnVideoResult (IEvent evt) {
		// The view closes on any result, so a failed video ends the offer without a revival.
		View.Close ();
		bool result = (bool)evt.data;
		if (result) {
			ServiceLocator.Instance.Insights.TrackEvent(190001, null, -1);
			dispatcher.Dispatch(PopupEvents.FreeRevival);
		}
	}

	/// <summary>
	/// Removes the same three listeners that OnRegister added, then clears the view.
	/// </summary>
	public override void OnRemove() {
		dispatcher.RemoveListener(VideoEvent.Result, OnVideoResult);
		View.dispatcher.RemoveListener(PopupEvents.WatchButtonClick, OnWatchButtonClick);
		View.dispatcher.RemoveListener(PopupEvents.ReplayButtonClick, OnReplayButtonClick);
		
		View.Clear();
		base.OnRemove();
	}
	
}
