/*
 * Shows an AdColony V4VC video when the media model allows it and one is ready, then reports the
 * video's success flag through a VideoEvent.Result event.
 */
using UnityEngine;

public class PlayVideoCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IMediaModel MediaModel{ get; set; }
	
	[Inject]
	public IPlayerData PlayerData{ get; set; }

	public override void Execute()
	{
		if(MediaModel.CanDisplayVideo(PlayerData.IsPayingUser) && AdColony.IsV4VCAvailable(AdColonyConfig.GetZoneId()))
		{
			// The handler is assigned before ShowV4VC so the result callback reaches this command;
			// VideoDidDisplay is then recorded on the model.
			AdColony.OnV4VCResult = OnResult;
			AdColony.ShowV4VC(false, AdColonyConfig.GetZoneId());
			MediaModel.VideoDidDisplay();
		}
	}

	private void OnResult(bool isSuccess, string name, int amount)
	{
		dispatcher.Dispatch(VideoEvent.Result, isSuccess);
	}
}
