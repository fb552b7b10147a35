/*
 * Mediates the small video-revival popup. Its Close button destroys the popup and asks for the
 * end-game popup, and WatchMovie logs an analytics event and requests video playback. A true video
 * result logs another event and dispatches FreeRevival, but the popup stays open until a
 * CloseVideoRevivalMiniPopup event arrives or the button closes it.
 */
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Branono;
using Branono.Services;

public class VideoRevivalMiniPopupMediator : EventMediator {
	
	[Inject]
	public VideoRevivalMiniPopupView View { get; set; }
	
	
	public override void OnRegister() {
		
		View.Init();
		View.dispatcher.AddListener("Close", OnCloseButtonClick);
		View.dispatcher.AddListener("WatchMovie", OnWatchMovie);
		dispatcher.AddListener(VideoEvent.Result, OnVideoResult);
		dispatcher.AddListener(PopupEvents.CloseVideoRevivalMiniPopup, OnClose);
	}

	/// <summary>
	/// Unlike the plain close event, the button also moves the flow on to the end-game popup.
	/// </summary>
	private void OnCloseButtonClick()
	{
		OnClose ();
		dispatcher.Dispatch(PopupEvents.DisplayEndGamePopup);
	}
	
	void OnClose () {
		GameObject.Destroy(View.transform.parent.gameObject);
	}
	
	void OnWatchMovie () {
		ServiceLocator.Instance.Insights.TrackEvent(190000, null, -1);
		dispatcher.Dispatch (VideoEvent.Play);
	}
	
	void OnVideoResult (IEvent evt) {
		bool result = (bool)evt.data;
		if (result) {
			ServiceLocator.Instance.Insights.TrackEvent(190001, null, -1);
			dispatcher.Dispatch(PopupEvents.FreeRevival);
		}
	}
	
	public override void OnRemove() {
		View.dispatcher.RemoveListener("Close", OnCloseButtonClick);
		View.dispatcher.RemoveListener("WatchMovie", OnWatchMovie);
		dispatcher.RemoveListener(VideoEvent.Result, OnVideoResult);
		dispatcher.RemoveListener(PopupEvents.CloseVideoRevivalMiniPopup, OnClose);
		
	}
}
