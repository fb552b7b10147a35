/*
 * View for the first-time retry popup. Initialize logs an analytics event, finds the SurviveButton
 * child and hooks its click. A click plays a button sound and dispatches RevivalBoneClick.
 */
using Branono;
using UnityEngine;
using strange.extensions.mediation.impl;

public class FTURetryView : EventView {

	private const string NAME_REPLAY = "SurviveButton";
	private GameObject survivalButton;

	[Inject]
	public ISoundManager Sound { set; get; }
	
	public void Initialize () {
		ServiceLocator.Instance.Insights.TrackEvent(30500, null, -1);
		
		survivalButton = transform.FindChild(NAME_REPLAY).gameObject;
		UIEventListener.Get(survivalButton).onClick += OnSurviveButtonClick;
	}
	
	void OnSurviveButtonClick (GameObject go)
	{
		ServiceLocator.Instance.Insights.TrackEvent(30501, null, -1);
		
		Sound.PlaySoundFX("btnPlay", false);
		dispatcher.Dispatch (PopupEvents.RevivalBoneClick);
		
	}
	
	public void ClosePopup() {
		GameObject.Destroy(transform.parent.gameObject);
	}

	/// <summary>
	/// Relies on Initialize having already set survivalButton.
	/// </summary>
	public void Clear () {
		UIEventListener.Get(survivalButton).onClick -= OnSurviveButtonClick;
	}
}
