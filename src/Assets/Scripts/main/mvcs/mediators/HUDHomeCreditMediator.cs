/*
 * Keeps the home HUD credit display in step with the two currencies. On registration it asks the
 * context for the current soft and hard credit, then pushes each Refresh reply into the view,
 * while relaying the view's in-app popup and sound requests.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class HUDHomeCreditMediator : EventMediator
{	
	#region PROPERTIES
	[Inject]
	public HUDHomeCreditView View { get; set; }
	#endregion

	#region STRANGE METHODS
	public override void OnRegister ()
	{
		base.OnRegister ();
		View.Initialize();

		dispatcher.AddListener(DataEvents.RefreshSoftCredit, RefreshSoftCredit);
		dispatcher.AddListener(DataEvents.RefreshHardCredit, RefreshHardCredit);
		View.dispatcher.AddListener(PopupEvents.DisplayInAppPopup, OnDisplayInAppPopup);
		View.dispatcher.AddListener(SoundEvents.PLAY_SOUND, OnPlaySound);

		// These requests go out after the Refresh listeners are attached, so the replies reach
		// RefreshSoftCredit and RefreshHardCredit.
		dispatcher.Dispatch(DataEvents.GetSoftCredit);
		dispatcher.Dispatch(DataEvents.GetHardCredit);
	}

	private void OnDisplayInAppPopup(IEvent evt)
	{
		Branono.ServiceLocator.Instance.Insights.TrackEvent(150030);
		// The view's payload is forwarded unchanged once the analytics event has been recorded.
		dispatcher.Dispatch(PopupEvents.DisplayInAppPopup, evt.data);
	}

	private void OnPlaySound(IEvent evt)
	{
		dispatcher.Dispatch(SoundEvents.PLAY_SOUND, evt.data);
	}

	public override void OnRemove ()
	{
		View.dispatcher.RemoveListener(PopupEvents.DisplayInAppPopup, OnDisplayInAppPopup);
		View.dispatcher.RemoveListener(SoundEvents.PLAY_SOUND, OnPlaySound);
		dispatcher.RemoveListener(DataEvents.RefreshHardCredit, RefreshHardCredit);
		dispatcher.RemoveListener(DataEvents.RefreshSoftCredit, RefreshSoftCredit);
		View.Clear ();
		base.OnRemove ();
	}


	private void RefreshHardCredit (IEvent evt)
	{
		// The payload must be a boxed int, and anything else throws when it is unboxed.
		View.OnHardCreditChanged((int)evt.data);
	}
	
	private void RefreshSoftCredit(IEvent evt)
	{
		View.OnSoftCreditChanged((int)evt.data);
	}
	#endregion
}
