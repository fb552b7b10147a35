/*
 * Clears the cloud social id and token, so CloudPushCommand skips pushing until the next auth.
 */
using UnityEngine;
using Branono.Services;

public class CloudUnauthCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public ICloudService CloudService{ get; set; }

	public override void Execute ()
	{
		CloudService.SocialID = null;
		CloudService.Token = null;
	}
}
