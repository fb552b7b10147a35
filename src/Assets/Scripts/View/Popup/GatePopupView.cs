/*
 * Runs the gate-unlock popup. Initialize finds the close button, the share button and the gate
 * sprite by child name, hooks both clicks, and plays a one-time scale pulse on the sprite. Closing
 * dispatches a close event and destroys the parent object. Sharing dispatches a Facebook Open
 * Graph event, then takes the same close path. Clear kills the tween and unhooks both handlers, so
 * it needs Initialize to have run first.
 */
using UnityEngine;
using Holoville.HOTween;
using Branono;
using Branono.Services;
using strange.extensions.mediation.impl;

public class GatePopupView : EventView
{
	private const string BUTTON_CLOSE = "CloseButton";
    private const string BUTTON_SHARE = "ShareButton";
    private const string NAME_GATE_UNLOCK = "BackgroundGate";

    private GameObject closeButton;
    private GameObject shareButton;
    private GameObject gateUnlock;

    private Sequence scaleSprite;

	public int idGate;
		
	public void Initialize()
	{
		closeButton = transform.FindChild(BUTTON_CLOSE).gameObject;
		UIEventListener.Get(closeButton).onClick += OnCloseButtonClick;

        shareButton = transform.FindChild(BUTTON_SHARE).gameObject;
        UIEventListener.Get(shareButton).onClick += OnShareButtonClick;

        gateUnlock = transform.FindChild(NAME_GATE_UNLOCK).gameObject;

        // After a 0.5 s wait the sprite grows to 1.2 over 0.4 s, then shrinks back to 1 over 0.4
        // s. The whole pulse takes about 1.3 s and plays once.
        scaleSprite = new Sequence(new SequenceParms().Loops(1));
        scaleSprite.AppendInterval(.5f);
        scaleSprite.Append(HOTween.To(gateUnlock.transform, 0.4f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f)) ));
        scaleSprite.Append(HOTween.To(gateUnlock.transform, 0.4f, new TweenParms().Prop("localScale", new Vector3(1f, 1f)) ));
        scaleSprite.Play();
    }
				
	private void OnCloseButtonClick(GameObject sender)
	{
		dispatcher.Dispatch(PopupEvents.CloseUnlockGatePopup);
        // Destroying the parent removes the whole popup, including this view.
        GameObject.Destroy(transform.parent.gameObject);
	}

    private void OnShareButtonClick(GameObject sender)
    {
        dispatcher.Dispatch(FBEvent.OG, new FacebookOpenGraphData(ServiceLocator.Instance.Localization.Get("New adventure!"),
        ServiceLocator.Instance.Localization.Get("More dreams to discover! Join me in the adventure."),
        "//game.example/spacedog3/images/opengraph/OG_UNLOCK_NEWADVENTURE.png",
        "//appcenter.example/links/go/id/62",
        ServiceLocator.Instance.Facebook.UserId,
        FBSettings.AppId,
        "spacedogjourney",
        "unlock",
        "new_adventure",
        TranslationUtils.GetLocale(), true, null, null));

        // Sharing reuses the close handler, so the close event is dispatched too and the popup is
        // destroyed.
        OnCloseButtonClick(sender);
    }

    public void Clear()
	{		
		scaleSprite.Kill();		

		UIEventListener.Get(closeButton).onClick -= OnCloseButtonClick;
        UIEventListener.Get(shareButton).onClick -= OnShareButtonClick;
    }
}
