/*
 * Ties the injected cloud container view to the mediator's lifetime: the view is initialized once
 * the mediator is registered and cleared before it is removed.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class CloudContainerMediator : EventMediator {

	#region PROPERTIES
	[Inject]
	public CloudContainerView View { get; set; }
	#endregion

	#region STRANGE METHODS
	public override void OnRegister ()
	{
		base.OnRegister ();
		View.Initialize();
	}
	
	public override void OnRemove ()
	{
		View.Clear();
		base.OnRemove ();
	}
	#endregion
}
