/*
 * Creates an ad banner only when the media model allows it for this player, given whether they pay
 * and whether the first-time flow has ended.
 */
using UnityEngine;

public class CreateBannerCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IMediaModel MediaModel{ get; set; }
	
	[Inject]
	public IPlayerData PlayerData{ get; set; }

	public override void Execute()
	{
		Debug.Log("CreateBannerCommand : Execute");
		if(MediaModel.CanDisplayBanner(PlayerData.IsPayingUser, PlayerData.CurrentStateFTU == FTUState.StateEND))
		{
			Debug.Log("CreateBannerCommand : CanDisplayBanner");
			Branono.ServiceLocator.Instance.MoPub.CreateBanner();
		}
	}
}
