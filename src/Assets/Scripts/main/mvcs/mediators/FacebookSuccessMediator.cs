/*
 * Initializes the Facebook success view with the first-connection reward read from the injected
 * media model, and clears the view when the mediator is removed.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class FacebookSuccessMediator : EventMediator 
{
	#region PROPERTIES
	[Inject]
	public FacebookSuccessView View { get; set; }

	[Inject]
	public IMediaModel Media { get; set; }
	#endregion

	#region STRANGE METHODS
	public override void OnRegister ()
	{
		base.OnRegister ();
		View.Initialize(Media.RewardFirstConnexionFB);
	}

	public override void OnRemove ()
	{
		View.Clear ();
		base.OnRemove ();
	}
	#endregion
}
