/*
 * Info popup with one close button: Initialize hooks it, a click destroys the popup's parent
 * object, and Clear detaches the handler again.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class NewChallengeInfoPopupView : EventView
{
	private const string BUTTON_CLOSE = "CloseButton";

	private GameObject closeButton;

	public void Initialize()
	{
		closeButton = transform.FindChild(BUTTON_CLOSE).gameObject;
		UIEventListener.Get(closeButton).onClick += OnClickCloseButton;
	}

	private void OnClickCloseButton(GameObject sender)
	{
		Destroy(transform.parent.gameObject);
	}

	public void Clear()
	{
		UIEventListener.Get(closeButton).onClick -= OnClickCloseButton;
	}
}
