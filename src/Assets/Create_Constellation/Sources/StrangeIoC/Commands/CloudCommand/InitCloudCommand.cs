/*
 * Gives the cloud service its user data, device id and fixed app path, runs the inherited auth,
 * then dispatches a pull.
 */
using UnityEngine;
using Branono.Services;

public class InitCloudCommand : CloudAuthCommand
{
	[Inject]
	public ICloudUserData UserData{ get; set; }

	public override void Execute ()
	{
		CloudService.UserData = UserData;
		CloudService.Device = Branono.ServiceLocator.Instance.DeviceInfos.DeviceID;
		CloudService.AppPath = "spacedogjourney";
		base.Execute ();
		dispatcher.Dispatch (CloudEvent.PULL);
	}
}
