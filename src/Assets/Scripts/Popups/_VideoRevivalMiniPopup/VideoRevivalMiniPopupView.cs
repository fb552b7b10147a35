/*
 * Popup view whose Init wires its WatchButton and CloseButton children to dispatch the plain
 * string events "WatchMovie" and "Close", leaving the reaction to listeners.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class VideoRevivalMiniPopupView : EventView
{
	public void Init()
	{
		UIEventListener.Get(transform.FindChild("WatchButton").gameObject).onClick += OnWatchMovieClick;
		UIEventListener.Get(transform.FindChild("CloseButton").gameObject).onClick += OnCloseClick;
	}

	void OnWatchMovieClick(GameObject go)
	{
		dispatcher.Dispatch("WatchMovie");
	}

	void OnCloseClick(GameObject go)
	{
		dispatcher.Dispatch("Close");
	}
}
