/*
 * Logs, then removes the ad banner through the service locator's ad service.
 */
using UnityEngine;

public class DestroyBannerCommand : strange.extensions.command.impl.EventCommand
{
	public override void Execute()
	{
		Debug.Log("DestroyBannerCommand : Execute");
		Branono.ServiceLocator.Instance.MoPub.DestroyBanner();
	}
}
