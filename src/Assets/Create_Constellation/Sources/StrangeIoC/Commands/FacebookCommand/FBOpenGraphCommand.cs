/*
 * Sends the event's FacebookOpenGraphData through the adapter's Api; any other data arrives as
 * null.
 */
using UnityEngine;
using Branono.Services;

public class FBOpenGraphCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IFacebookAdapter Facebook{ get; set; }

	public override void Execute ()
	{
		Facebook.Api (evt.data as FacebookOpenGraphData);
	}
}
