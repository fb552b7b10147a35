/*
 * Drives the home HUD shop button. It forwards the garage popup request after recording an
 * analytics event, and keeps the new-item icon current by raising HasNewItem on registration and
 * after every star refresh, then showing the boolean that arrives with RefreshNewIcon.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class HUDHomeShopMediator : EventMediator
{
	#region PROPERTIES
	[Inject]
	public HUDHomeShopView View {get; set;}
	#endregion

	#region STRANGE METHODS

	public override void OnRegister ()
	{
		base.OnRegister ();
		View.Initialize();
		View.dispatcher.AddListener(PopupEvents.DisplayGaragePopup, OnDisplayGaragePopup);
		dispatcher.AddListener (GarageEvents.RefreshNewIcon, OnRefreshNewIcon);
		dispatcher.AddListener (DataEvents.RefreshStars, OnRefreshStars);
		// This is asked once at start, so the icon is set before any star change happens.
		dispatcher.Dispatch (GarageEvents.HasNewItem);
	}

	void OnRefreshStars ()
	{
		// The star payload is ignored, and only a fresh new-item check is requested.
		dispatcher.Dispatch (GarageEvents.HasNewItem);
	}

	/// <summary>
	/// Raises the display shop popup event.
	/// </summary>
	/// <param name="evt">Evt.</param>
	private void OnDisplayGaragePopup(IEvent evt)
	{
		Branono.ServiceLocator.Instance.Insights.TrackEvent(150080);
		dispatcher.Dispatch(PopupEvents.DisplayGaragePopup, evt.data);
	}

	private void OnRefreshNewIcon(IEvent evt)
	{
		// This is an unboxing cast, so the payload must be a boxed bool.
		bool data = (bool)evt.data;
		View.ShowNewIcon(data);
	}


	public override void OnRemove()
	{
		View.dispatcher.RemoveListener(PopupEvents.DisplayGaragePopup, OnDisplayGaragePopup);
		dispatcher.RemoveListener (GarageEvents.RefreshNewIcon, OnRefreshNewIcon);
		dispatcher.RemoveListener (DataEvents.RefreshStars, OnRefreshStars);
		View.Clear();
		base.OnRemove ();
	}
	#endregion
}
