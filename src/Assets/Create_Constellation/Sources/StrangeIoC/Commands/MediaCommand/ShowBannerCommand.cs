/*
 * Logs, then shows the ad banner through the service locator's ad service.
 */
using UnityEngine;

public class ShowBannerCommand : strange.extensions.command.impl.EventCommand
{
	public override void Execute()
	{
		Debug.Log("ShowBannerCommand : Execute");
		Branono.ServiceLocator.Instance.MoPub.ShowBanner();
	}
}
