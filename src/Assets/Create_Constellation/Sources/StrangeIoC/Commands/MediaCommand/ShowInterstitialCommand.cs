/*
 * Shows an interstitial ad only when the media model allows it, given whether the player pays and
 * whether the first-time flow has ended.
 */
using UnityEngine;

public class ShowInterstitialCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IMediaModel MediaModel{ get; set; }
	
	[Inject]
	public IPlayerData PlayerData{ get; set; }

	public override void Execute()
	{
		Debug.Log("ShowInterstitialCommand : Execute");
		if (MediaModel.CanDisplayInterstitial(PlayerData.IsPayingUser, PlayerData.CurrentStateFTU == FTUState.StateEND))
		{
			Debug.Log("ShowInterstitialCommand : CanDisplayInterstitial");
			Branono.ServiceLocator.Instance.MoPub.ShowInterstitialAd();
		}
	}
}
