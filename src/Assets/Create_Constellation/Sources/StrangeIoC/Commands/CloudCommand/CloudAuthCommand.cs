/*
 * Copies the Facebook user id and access token into the cloud service, then queues an auth request
 * with AddRequestFront. The reply is only logged, and OnAuth returns true. InitCloudCommand reuses
 * this Execute.
 */
using UnityEngine;
using Boomlagoon.JSON;
using Branono.Services;

public class CloudAuthCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public ICloudService CloudService{ get; set; }

	[Inject]
	public IFacebookAdapter Facebook{ get; set; }

	public override void Execute ()
	{
		CloudService.SocialID = Facebook.UserId;
		CloudService.Token = Facebook.AccessToken;
		CloudService.AddRequestFront (new CloudRequest (CloudConsts.RequestTypeAuth, OnAuth), true);
	}

	private bool OnAuth (JSONObject response)
	{
		Debug.Log ("CloudAuthCommand: " + response);
		return true;
	}
}
