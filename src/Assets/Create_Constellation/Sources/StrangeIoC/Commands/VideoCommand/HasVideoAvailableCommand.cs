/*
 * Reports video availability as one boolean: the media model must allow a video for this payer
 * status and AdColony must have a V4VC video ready.
 */
using UnityEngine;

public class HasVideoAvailableCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IMediaModel MediaModel{ get; set; }
	
	[Inject]
	public IPlayerData PlayerData{ get; set; }

	public override void Execute()
	{
		bool canDisplay = MediaModel.CanDisplayVideo(PlayerData.IsPayingUser);
		bool isAvailable = AdColony.IsV4VCAvailable(AdColonyConfig.GetZoneId());

		// Both tests always run, and only their combined result is sent.
		dispatcher.Dispatch(VideoEvent.RefreshAvailability, canDisplay && isAvailable);
	}
}
