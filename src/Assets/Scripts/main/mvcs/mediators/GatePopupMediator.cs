/*
 * Forwards the gate popup's close and Open Graph events to the context dispatcher. The close event
 * carries the gate id held by the view instead of its own data, and an analytics event is recorded
 * before each Open Graph forward.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using Facebook;
using Branono.Services;

public class GatePopupMediator : EventMediator 
{
	#region PROPERTIES
	[Inject]
	public GatePopupView View {get; set;}

	#endregion

	#region STRANGE METHODS
	public override void OnRegister()
	{
		base.OnRegister();
		View.Initialize();

		View.dispatcher.AddListener(PopupEvents.CloseUnlockGatePopup, OnCloseUnlockGatePopup);
		View.dispatcher.AddListener(FBEvent.OG, OnOpenGraphReceived);
	}
	
	private void OnCloseUnlockGatePopup(IEvent evt)
	{
		// The view's event data is dropped, and listeners receive View.idGate instead.
		dispatcher.Dispatch(PopupEvents.CloseUnlockGatePopup, View.idGate);
	}

	private void OnOpenGraphReceived(IEvent evt)
	{
		Branono.ServiceLocator.Instance.Insights.TrackEvent(110007);
		dispatcher.Dispatch(FBEvent.OG, evt.data);
	}


	public override void OnRemove()
	{
		View.dispatcher.RemoveListener(FBEvent.OG, OnOpenGraphReceived);
		View.dispatcher.RemoveListener(PopupEvents.CloseUnlockGatePopup, OnCloseUnlockGatePopup);
		base.OnRemove();
	}
	#endregion
}
