/*
 * Toggles the social login from the options screen. When logged out it logs in with publish,
 * friends and profile permissions, and otherwise it logs out. The popup's state and name are
 * updated when the callback returns.
 */
using UnityEngine;
using Branono.Services;

public class UpdateFacebookConnectionCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IFacebookAdapter Facebook{ get; set; }

	public override void Execute()
	{
		if (!Facebook.IsLoggedIn)
		{
			dispatcher.Dispatch(FBEvent.LOGIN, new FacebookLoginData("publish_actions,user_friends,public_profile", OnFacebookLogin));
		}
		else
		{
			dispatcher.Dispatch(FBEvent.LOGOUT, new FacebookLogoutData(OnFacebookLogout));
		}

		// Retain keeps the command alive until a callback calls Release, and each callback path
		// releases once.
		Retain();
	}

	private void OnFacebookLogout()
	{
		dispatcher.Dispatch(PopupEvents.StateFacebook, false);
		dispatcher.Dispatch(PopupEvents.RefreshNameFacebook, string.Empty);
		dispatcher.Dispatch(CloudEvent.UNAUTH);
		Release();
	}
	
	private void OnFacebookLogin(FBResult result)
	{
		if (result.Error == null && Facebook.IsLoggedIn)
		{
			dispatcher.Dispatch(PopupEvents.StateFacebook, true);
			dispatcher.Dispatch(PopupEvents.RefreshNameFacebook, Facebook.Name);
			dispatcher.Dispatch(CloudEvent.INITIALIZE);
		}
		Release();
	}
}
