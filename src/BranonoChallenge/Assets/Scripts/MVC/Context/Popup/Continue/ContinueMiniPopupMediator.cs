/*
 * Mediates the continue mini popup shown after a lost run: it displays the bone cost, requests a
 * bone revival on Continue, and on Close destroys itself and hands off to the video revival flow.
 */
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;

using UnityEngine;

public class ContinueMiniPopupMediator : EventMediator
{
	[Inject]
	public ContinueMiniPopupView View { get; set; }

	[Inject]
	public IBalancingData BalancingData { get; set; }

	public override void OnRegister ()
	{
		View.Init ();

		View.dispatcher.AddListener ("Close", OnCloseButtonDown);
		View.dispatcher.AddListener ("Continue", OnContinueButtonDown);
		dispatcher.AddListener (PopupEvents.CloseContinueMiniPopup, OnClose);

		SetupBonesCount ();
	}

	private void SetupBonesCount()
	{
		// Uses the balancing cost once balancing data is filled, otherwise the built-in constant;
		// a cost of 5 shows as "x5".
		int bonesCount = this.BalancingData.IsFilled ? this.BalancingData.ContinueHardCreditCost : Constants.CONTINUE_HARDCREDIT_COST;
		View.BoneCountLabel.text = string.Format ("x{0}", bonesCount);
	}

	private void OnCloseButtonDown()
	{
		OnClose ();
		// The popup is destroyed first, then GameMediator picks between a video revival offer and
		// the end-game popup.
		dispatcher.Dispatch (PopupEvents.InstantiateVideoRevivalMiniPopup);
	}

	private void OnClose()
	{
		GameObject.Destroy(View.transform.parent.gameObject);
	}

	private void OnContinueButtonDown()
	{
		// The popup stays open here; it is destroyed when PopupEvents.CloseContinueMiniPopup
		// arrives.
		dispatcher.Dispatch (PopupEvents.BoneRevivalCommand);
	}

	public override void OnRemove ()
	{
		View.dispatcher.RemoveListener ("Close", OnCloseButtonDown);
		View.dispatcher.RemoveListener ("Continue", OnContinueButtonDown);
		dispatcher.RemoveListener (PopupEvents.CloseContinueMiniPopup, OnClose);
	}
}
