/*
 * Turns the view's connect button into a Facebook login request on the context dispatcher. When
 * the login callback returns, the popup is closed and the result is broadcast as a successful
 * login.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Facebook;
using Branono.Services;

public class FacebookConnectMediator : EventMediator
{
	#region PROPERTIES
	[Inject]
	public FacebookConnectView View { get; set; }
	#endregion

	#region STRANGE METHODS
	public override void OnRegister ()
	{
		base.OnRegister ();
		View.Initialize();
		View.dispatcher.AddListener (PopupEvents.FacebookLogin, OnClickFacebookConnection);
	}

	private void OnClickFacebookConnection ()
	{
		// The callback is OnCheckConnection, so the popup stays open until the login request
		// returns a result.
		dispatcher.Dispatch (FBEvent.LOGIN, new FacebookLoginData {Scope="publish_actions,user_friends,public_profile", Callback = OnCheckConnection});
	}

	private void OnCheckConnection (FBResult result)
	{
		// The popup is closed whatever the result holds, and the raw FBResult is then passed on to
		// the listeners of SuccessfulFacebookLogin.
		View.ClosePopup ();
		dispatcher.Dispatch (PopupEvents.SuccessfulFacebookLogin, result);
	}

	public override void OnRemove ()
	{
		View.dispatcher.RemoveListener (PopupEvents.FacebookLogin, OnClickFacebookConnection);

		View.Clear ();
		base.OnRemove ();
	}
	#endregion
}
