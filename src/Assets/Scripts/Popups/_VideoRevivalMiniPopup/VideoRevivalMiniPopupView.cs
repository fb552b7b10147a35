using UnityEngine;
using strange.extensions.mediation.impl;

public class VideoRevivalMiniPopupView : EventView
{
	public const string WatchMovie = "WatchMovie";
	public const string Close = "Close";

	public void Init()
	{
		UIEventListener.Get(transform.FindChild("WatchButton").gameObject).onClick += OnWatchMovieClick;
		UIEventListener.Get(transform.FindChild("CloseButton").gameObject).onClick += OnCloseClick;
	}

	void OnWatchMovieClick(GameObject go)
	{
		dispatcher.Dispatch(WatchMovie);
	}

	void OnCloseClick(GameObject go)
	{
		dispatcher.Dispatch(Close);
	}
}
