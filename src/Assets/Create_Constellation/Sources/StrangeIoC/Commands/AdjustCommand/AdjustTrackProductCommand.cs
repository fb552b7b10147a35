/*
 * Passes the event data to TrackProduct as a product identifier; data that is not a string becomes
 * null.
 */
using UnityEngine;

public class AdjustTrackProductCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IAdjustModel AdjustModel{ get; set; }

	public override void Execute ()
	{
		AdjustModel.TrackProduct (evt.data as string);
	}
}
