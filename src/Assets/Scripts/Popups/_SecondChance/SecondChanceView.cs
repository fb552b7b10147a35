/*
 * Popup view that wires its Watch and Replay child buttons to handlers, each of which dispatches
 * the matching PopupEvents value through the view's dispatcher. Initialize must run before Clear,
 * because Clear detaches the handlers from the same cached button objects.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class SecondChanceView : EventView
{
	private const string NAME_WATCH = "WatchButton";
	private const string NAME_REPLAY = "ReplayButton";

	private GameObject watchButton;
	private GameObject replayButton;

	public void Initialize()
	{
		watchButton = transform.FindChild(NAME_WATCH).gameObject;
		UIEventListener.Get(watchButton).onClick += OnWatchButtonClick;

		replayButton = transform.FindChild(NAME_REPLAY).gameObject;
		UIEventListener.Get(replayButton).onClick += OnReplayButtonClick;
	}

	void OnWatchButtonClick(GameObject go)
	{
		dispatcher.Dispatch(PopupEvents.WatchButtonClick);
	}

	void OnReplayButtonClick(GameObject go)
	{
		dispatcher.Dispatch(PopupEvents.ReplayButtonClick);
	}

	public void Close()
	{
		// Destroys the parent rather than this object, so the popup's root goes along with every
		// child under it.
		GameObject.Destroy(transform.parent.gameObject);
	}

	public void Clear()
	{
		UIEventListener.Get(watchButton).onClick -= OnWatchButtonClick;
		UIEventListener.Get(replayButton).onClick -= OnReplayButtonClick;
	}
}
