/*
 * Raises the local save version, saves, and queues a push request with no reply callback. Nothing
 * happens until the cloud service has user data and a non-empty social id.
 */
using UnityEngine;
using Branono.Services;

public class CloudPushCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public ICloudService CloudService{ get; set; }

	[Inject]
	public ICloudUserData UserData{ get; set; }

	public override void Execute ()
	{
		if (CloudService.UserData == null || string.IsNullOrEmpty (CloudService.SocialID))
		{
			return;
		}
		UserData.Version++;
		UserData.Save ();
		CloudService.AddRequestBack (new CloudRequest (CloudConsts.RequestTypePush, null), true);
	}
}
