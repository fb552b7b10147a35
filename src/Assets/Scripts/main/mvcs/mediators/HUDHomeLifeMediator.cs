using UnityEngine;
using strange.extensions.mediation.impl;

public class HUDHomeLifeMediator : EventMediator
{
	#region PROPERTIES
	[Inject]
	public HUDHomeLifeView View {get; set;}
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

		View.dispatcher.AddListener(DataEvents.BuyLife, CallCommandBuyLife);
	}

	protected void CallCommandBuyLife()
	{
		dispatcher.Dispatch(DataEvents.BuyLifeCommand);
	}

	/// <summary>
	/// Raises the remove event.
	/// </summary>
	public override void OnRemove ()
	{
		View.dispatcher.RemoveListener(DataEvents.BuyLife, CallCommandBuyLife);
		View.Clear ();
		base.OnRemove ();
	}
	#endregion
}
