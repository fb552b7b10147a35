/*
 * Relays the home HUD tips button: the view's DisplayTipsPopup event and its data are
 * re-dispatched on the context dispatcher, and that listener is detached before the view is
 * cleared.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class HUDHomeTipsMediator : EventMediator
{
	#region PROPERTIES
	[Inject]
	public HUDHomeTipsView View {get; set;}
	#endregion
	#region STRANGE METHODS
	public override void OnRegister ()
	{
		base.OnRegister ();
		View.Initialize();
		
		View.dispatcher.AddListener(PopupEvents.DisplayTipsPopup, OnDisplayTipsPopup);
	}

	protected void OnDisplayTipsPopup(IEvent evt)
	{
		dispatcher.Dispatch(PopupEvents.DisplayTipsPopup, evt.data);
	}

	public override void OnRemove()
	{
		View.dispatcher.RemoveListener(PopupEvents.DisplayTipsPopup, OnDisplayTipsPopup);
		View.Clear();
		base.OnRemove ();
	}
	#endregion
}
