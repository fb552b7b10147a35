/*
 * A popup view with two buttons, each found by child name and hooked to a click handler in
 * Initialize. The Facebook button dispatches a login event, and the close button destroys the
 * popup. Clear unhooks both handlers and relies on the fields that Initialize sets, so Initialize
 * must run first.
 */
using Branono;
using strange.extensions.dispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

public class FacebookConnectView : EventView {
		
	private const string BUTTON_FACEBOOK = "FacebookButton";
	private const string BUTTON_CLOSE = "CloseButton";

	private GameObject facebookButton;
	private GameObject closeButton;

	public void Initialize() {
		facebookButton = transform.FindChild(BUTTON_FACEBOOK).gameObject;
		UIEventListener.Get(facebookButton).onClick += OnClickFacebookButton;

		closeButton = transform.FindChild(BUTTON_CLOSE).gameObject;
		UIEventListener.Get(closeButton).onClick += OnClickCloseButton;
	}

	private void OnClickFacebookButton(GameObject sender) {
		dispatcher.Dispatch(PopupEvents.FacebookLogin);
	}

	private void OnClickCloseButton(GameObject sender) {
		ClosePopup ();
	}

	/// <summary>
	/// Destroys the parent object, so the whole popup container goes away, with this view inside
	/// it.
	/// </summary>
	public void ClosePopup() {
		Destroy(transform.parent.gameObject);
	}

	public void Clear() {
		UIEventListener.Get(facebookButton).onClick -= OnClickFacebookButton;
		UIEventListener.Get(closeButton).onClick -= OnClickCloseButton;
	}

}
