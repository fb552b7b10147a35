/*
 * Logs, then hides the ad banner without destroying it.
 */
using UnityEngine;

public class HideBannerCommand : strange.extensions.command.impl.EventCommand
{
	public override void Execute()
	{
		Debug.Log("HideBannerCommand : Execute");
		Branono.ServiceLocator.Instance.MoPub.HideBanner();
	}
}
