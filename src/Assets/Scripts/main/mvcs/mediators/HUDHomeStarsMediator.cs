using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class HUDHomeStarsMediator : EventMediator
{
	#region PROPERTIES
	[Inject]
	public HUDHomeStarsView View {get; set;}
	#endregion


	#region STRANGE METHODS
	/// <summary>
	/// Bind the specified VIEW.
	///
	/// This function will handle all the binding for view as need
	/// </summary>
	public override void OnRegister ()
	{
		base.OnRegister ();
		View.Initialize();

		dispatcher.AddListener(DataEvents.RefreshStars, RefreshStars);
		
		dispatcher.Dispatch(DataEvents.GetStars);
	}
	
	private void RefreshStars(IEvent evt)
	{
		View.OnStarsChanged((int) evt.data);
	}

	/// <summary>
	/// Raises the remove event.
	/// </summary>
	public override void OnRemove ()
	{
		dispatcher.RemoveListener(DataEvents.RefreshStars, RefreshStars);
		View.Clear ();
		base.OnRemove ();
	}
	#endregion
}
