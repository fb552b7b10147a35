/*
 * A home HUD settings button. Each click records an insights event, then dispatches the settings
 * popup event with false.
 */
using Branono;
using UnityEngine;
using strange.extensions.mediation.impl;

public class HUDHomeSettingsView : EventView {
	
	public void Initialize()
	{	
		UIEventListener.Get(gameObject).onClick += OnButtonClick;
	}
	
	public void OnButtonClick(GameObject sender)
	{
        ServiceLocator.Instance.Insights.TrackEvent(150010, null, -1);
        dispatcher.Dispatch(PopupEvents.DisplaySettingsPopup, false);
	}
	
	public void Clear()
	{
		UIEventListener.Get(gameObject).onClick -= OnButtonClick;
	}
}
