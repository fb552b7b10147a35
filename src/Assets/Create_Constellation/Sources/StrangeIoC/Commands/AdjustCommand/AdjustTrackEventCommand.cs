/*
 * Hands the event data to the tracking model's TrackEvent; data that is not a string arrives as
 * null.
 */
using UnityEngine;

public class AdjustTrackEventCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IAdjustModel AdjustModel{ get; set; }

	public override void Execute ()
	{
		AdjustModel.TrackEvent (evt.data as string);
	}
}
