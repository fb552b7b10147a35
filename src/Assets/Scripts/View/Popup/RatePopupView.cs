/*
 * Rating popup whose Initialize hooks the rate and close buttons and whose Clear detaches them.
 * The rate button dispatches FacebookLikeOrRateIt and then runs the close path, so the popup's
 * parent is destroyed after either click.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class RatePopupView : EventView
{
	private const string BUTTON_RATE = "RateButton";
	private const string BUTTON_CLOSE = "CloseButton";

	private GameObject rateButton;
	private GameObject closeButton;

	public void Initialize()
	{
		rateButton = transform.FindChild(BUTTON_RATE).gameObject;
		UIEventListener.Get(rateButton).onClick += OnClickRateButton;

		closeButton = transform.FindChild(BUTTON_CLOSE).gameObject;
		UIEventListener.Get(closeButton).onClick += OnClickCloseButton;
	}

	private void OnClickRateButton(GameObject sender)
	{
		// Listeners receive the event before the close handler destroys the popup.
		dispatcher.Dispatch(PopupEvents.FacebookLikeOrRateIt);
		OnClickCloseButton(sender);
	}

	private void OnClickCloseButton(GameObject sender)
	{
		Destroy(transform.parent.gameObject);
	}

	public void Clear()
	{
		UIEventListener.Get(rateButton).onClick -= OnClickRateButton;
		UIEventListener.Get(closeButton).onClick -= OnClickCloseButton;
	}
}
