using UnityEngine;
using strange.extensions.mediation.impl;

public class HomeContentMediator : EventMediator
{
	#region PROPERTIES
	[Inject]
	public HomeContentView View {get;set;}
	#endregion

	#region STRANGE METHODS
	/// <summary>
	/// Bind the specified VIEW.
	///
	/// This function will handle all the binding for view as need
	/// </summary>
	public override void OnRegister ()
	{
		dispatcher.Dispatch(MediaEvent.SHOW_INTERSTITIAL);

		View.Initialize();
	}

	/// <summary>
	/// Raises the remove event.
	/// </summary>
	public override void OnRemove ()
	{
		View.Clear ();
	}
	#endregion
}
