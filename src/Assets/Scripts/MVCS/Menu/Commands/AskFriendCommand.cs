/*
 * Shows the invite popup at once to a logged-in Facebook user. Otherwise it stays retained while
 * requesting login with publish, friends and profile scopes. Only an error-free login then
 * initializes the cloud and shows the popup.
 */
using UnityEngine;
using Branono.Services;

public class AskFriendCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IFacebookAdapter Facebook { get; set; }

	public override void Execute()
	{
		if (Facebook.IsLoggedIn)
		{
			dispatcher.Dispatch(PopupEvents.DisplayInvitePopup);
			return;
		}

		Retain();
		dispatcher.Dispatch(FBEvent.LOGIN, new FacebookLoginData("publish_actions,user_friends,public_profile", OnFacebookLogin));
	}

	private void OnFacebookLogin(FBResult result)
	{
		if (result.Error == null && Facebook.IsLoggedIn)
		{
			dispatcher.Dispatch(CloudEvent.INITIALIZE);
			dispatcher.Dispatch(PopupEvents.DisplayInvitePopup);
		}
		Release();
	}
}
