/*
 * Pause button in the HUD. Its sprite hides while the player is stopped and returns on restart. A
 * click opens the pause popup, clears input and freezes scaled time. Clear removes the handlers
 * Initialize added.
 */
using UnityEngine;
using Branono;
using strange.extensions.mediation.impl;

public class HUDPauseView : EventView {

	[Inject]
	public IInputController InputController { get; set; }

	[Inject]
	public IPopupContainer Popup { get; set; }

	[Inject]
	public IGamePlayer Player { get; set; }

	public void Initialize() {
		Player.OnStop += OnStop;
		Player.OnRestart += OnRestart;
	}

	private void OnStop() {
		(GetComponent<UISprite>()).enabled = false;
	}

	private void OnRestart() {
		(GetComponent<UISprite>()).enabled = true;
	}

	private void OnClick() {
		ServiceLocator.Instance.Insights.TrackEvent(150050, null, -1);
		Popup.InstantiatePopup(PopupEvents.InstantiatePausePopup);
		InputController.Clear();
		Time.timeScale = 0;
	}

	public void Clear() {
		Player.OnStop -= OnStop;
		Player.OnRestart -= OnRestart;
	}
}
