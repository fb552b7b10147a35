/*
 * Asks the ad service to request an interstitial ad.
 */
using UnityEngine;

public class LoadInterstitialCommand : strange.extensions.command.impl.EventCommand
{
	public override void Execute()
	{
		Branono.ServiceLocator.Instance.MoPub.RequestInterstitialAd();
	}
}
