/*
 * Relays the home HUD settings button: the view's DisplaySettingsPopup event is re-dispatched on
 * the context dispatcher with its data, and that listener is detached before the view is cleared.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class HUDHomeSettingsMediator : EventMediator
{
	#region PROPERTIES
	[Inject]
	public HUDHomeSettingsView View {get; set;}
	#endregion


	#region STRANGE METHODS
	public override void OnRegister ()
	{
		base.OnRegister ();
		View.Initialize();
		View.dispatcher.AddListener(PopupEvents.DisplaySettingsPopup, OnDisplaySettingPopup);
	}

	/// <summary>
	/// Raises the display setting popup event.
	/// </summary>
	/// <param name="evt">Evt.</param>
	protected void OnDisplaySettingPopup(IEvent evt)
	{
		// The view's payload is passed on unchanged under the same event key.
		dispatcher.Dispatch(PopupEvents.DisplaySettingsPopup, evt.data);
	}
	
	public override void OnRemove()
	{
		View.dispatcher.RemoveListener(PopupEvents.DisplaySettingsPopup, OnDisplaySettingPopup);
		View.Clear();
		base.OnRemove ();
	}
	#endregion
}
