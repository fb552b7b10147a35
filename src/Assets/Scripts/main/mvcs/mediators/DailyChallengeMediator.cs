/*
 * Connects the daily challenge view to the game context. When the view reports a renewed
 * nightmare, the mediator shows the new-nightmare info popup and then asks for the game data to be
 * saved.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class DailyChallengeMediator : EventMediator {

	#region PROPERTIES
	[Inject]
	public  DailyChallengeController View { get; set; }
	#endregion

	#region STRANGE METHODS
	public override void OnRegister ()
	{
		base.OnRegister ();
		View.Initialize();

		View.dispatcher.AddListener(DataEvents.NightmareRenewed, OnNightmareRenewed);

		// This runs after the NightmareRenewed listener is attached, so a renewal raised during
		// activation is still handled.
		View.ActivateNightmare();
	}

	private void OnNightmareRenewed ()
	{
		dispatcher.Dispatch(PopupEvents.DisplayNewNightmareInfoPopup);
		dispatcher.Dispatch(DataEvents.SaveGameDatas);
	}

	public override void OnRemove ()
	{
		View.dispatcher.RemoveListener(DataEvents.NightmareRenewed, OnNightmareRenewed);

		View.Clear ();
		base.OnRemove ();
	}
	#endregion
}
