/*
 * Revives the player for free: play resumes, the gauge is refilled with 1000, then the video
 * revival mini popup is told to close.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.mediation.impl;
public class FreeRevivalCommand : EventCommand
	{
		[Inject]
		public IGamePlayer GamePlayer{ get; set; }

		[Inject]
		public IGauge Gauge{get; set;}
		public override void Execute ()
		{
			GamePlayer.Continue ();
			Gauge.Refill (1000);
			dispatcher.Dispatch (PopupEvents.CloseVideoRevivalMiniPopup);
		}

	}
