/*
 * Registers an availability callback, then configures the video ad SDK with the version, app id
 * and single zone id from its config. Availability changes are only logged.
 */
using UnityEngine;

public class InitializeVideoCommand : strange.extensions.command.impl.EventCommand
{
	public override void Execute()
	{
		AdColony.OnAdAvailabilityChange = OnAdAvailabilityChanged;
		AdColony.Configure(AdColonyConfig.GetVersion(), AdColonyConfig.GetAppId(), new string[] { AdColonyConfig.GetZoneId() });
	}

	private void OnAdAvailabilityChanged(bool isAvailable, string zoneId)
	{
		Debug.Log("Ad availability changed for zoneId " + zoneId + " : " + isAvailable);
	}
}
