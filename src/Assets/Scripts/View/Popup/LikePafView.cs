/*
 * Runs the popup that asks the user to like on Facebook. Initialize hooks the Facebook, close and
 * "no longer ask" clicks and hides the checkmark sprite. The Facebook button dispatches its
 * like-or-rate event and then closes. The close button only closes, by destroying the parent. The
 * toggle dispatches its event on every click and flips the checkmark. Clear unhooks all three
 * handlers.
 */
using Branono;
using UnityEngine;
using strange.extensions.mediation.impl;

public class LikePafView : EventView {
    private const string BUTTON_FACEBOOK = "FacebookButton";
    private const string BUTTON_CLOSE = "CloseButton";
    private const string NO_LONGER_ASK = "NoAskAnymore";
	
	private const string NAME_COCHE = "Coche";
	
	private GameObject facebookButton;
    private GameObject closeButton;
    private GameObject NoAskGameObject;
	private UISprite coche;
	
	
	public void Initialize()
	{
		facebookButton = transform.FindChild(BUTTON_FACEBOOK).gameObject;
        UIEventListener.Get(facebookButton).onClick += OnClickFacebookButton;

        closeButton = transform.FindChild(BUTTON_CLOSE).gameObject;
        UIEventListener.Get(closeButton).onClick += OnClickCloseButton;
		
		NoAskGameObject = transform.FindChild(NO_LONGER_ASK).gameObject;
        UIEventListener.Get(NoAskGameObject).onClick += OnClickNoLongerAsk;
		
		coche = NoAskGameObject.transform.FindChild(NAME_COCHE).GetComponent<UISprite>();		
		// The checkmark starts hidden, and each toggle click flips it.
		coche.enabled = false;
    }
	
	private void OnClickNoLongerAsk(GameObject sender)
	{
		dispatcher.Dispatch(PopupEvents.ClickNoLongerAskLikePaf);		
		// The event goes out on every click, including the one that unchecks. It carries no
		// payload, so listeners cannot tell the new state from it.
		coche.enabled = !coche.enabled;
	}

    private void OnClickFacebookButton(GameObject sender)
    {
        dispatcher.Dispatch(PopupEvents.FacebookLikeOrRateIt);
        ClosePopup();
    }

    private void OnClickCloseButton(GameObject sender)
    {
        ClosePopup();
    }

    public void ClosePopup()
    {
		// Destroying the parent removes the whole popup. Clear is not called on this path.
		GameObject.Destroy(transform.parent.gameObject);
	}

    public void Clear()
    {
        UIEventListener.Get(facebookButton).onClick -= OnClickFacebookButton;
        UIEventListener.Get(closeButton).onClick -= OnClickCloseButton;
		UIEventListener.Get(NoAskGameObject).onClick -= OnClickNoLongerAsk;
    }
}
