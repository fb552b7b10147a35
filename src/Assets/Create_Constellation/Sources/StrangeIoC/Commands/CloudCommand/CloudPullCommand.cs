/*
 * Queues a pull request at the back of the cloud queue. A reply is applied only when it carries
 * data and a newer version; applying it saves the data and dispatches LoadGameDatas.
 */
using UnityEngine;
using Boomlagoon.JSON;
using Branono.Services;

public class CloudPullCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public ICloudService CloudService{ get; set; }

	[Inject]
	public ICloudUserData UserData{ get; set; }

	public override void Execute ()
	{
		CloudService.AddRequestBack (new CloudRequest (CloudConsts.RequestTypePull, OnPull), true);
	}

	private bool OnPull (JSONObject response)
	{
		// Example: local version 4 and a reply with version 5 and data, so the data is stored and
		// reloaded. A reply with version 4, or with no data, leaves everything as it was.
		if (response.ContainsKey ("data") && response.GetNumber ("version") > UserData.Version)
		{
			UserData.Version = (int)response.GetNumber ("version");
			UserData.UserData.Save (response.GetObject ("data"));
			UserData.Save ();
			dispatcher.Dispatch (DataEvents.LoadGameDatas);
		}
		return true;
	}
}
