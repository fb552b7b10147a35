/*
 * Marks the rate-it popup as disabled, records a rate event with the tracker, then opens the store
 * listing page.
 */
using UnityEngine;

public class VisitFanPageCommand : strange.extensions.command.impl.EventCommand
{
	private const string URL = "https://play.google.com/store/apps/details?id=com.branono.spacedog3";

	[Inject]
	public IParseTracker ParseTracker{ get; set; }

	[Inject]
	public IPlayerData Data{ get; set; }

	public override void Execute()
	{
		Data.DisableRateItPafPopup = true;
		ParseTracker.TrackRate();
		Application.OpenURL (URL);
	}


}
