/*
 * Forwards the event's FacebookAppRequestData to the adapter's AppRequest; any other data arrives
 * as null.
 */
using UnityEngine;
using Branono.Services;

public class FBAppRequestCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IFacebookAdapter Facebook{ get; set; }

	public override void Execute ()
	{
		Facebook.AppRequest (evt.data as FacebookAppRequestData);
	}
}
