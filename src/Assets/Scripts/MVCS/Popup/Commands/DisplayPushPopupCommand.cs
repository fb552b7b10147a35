/*
 * Offers the Facebook push popup to a player who is not logged in, once the media model allows it
 * and the counter has reached PushFbInterval. The counter then restarts at zero.
 */
using UnityEngine;
using Branono.Services;

public class DisplayPushPopupCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IPlayerData PlayerData { get; set; }

	[Inject]
	public IMediaModel Media { get; set; }

	[Inject]
	public IFacebookAdapter Facebook { get; set; }

	public override void Execute()
	{
		if (!Facebook.IsLoggedIn && Media.CanDisplayPushFb() && PlayerData.PushFbPopupCount >= Media.PushFbInterval)
		{
			PlayerData.PushFbPopupCount = 0;
			dispatcher.Dispatch(PopupEvents.DisplayPushFBPopup);
		}
	}
}
