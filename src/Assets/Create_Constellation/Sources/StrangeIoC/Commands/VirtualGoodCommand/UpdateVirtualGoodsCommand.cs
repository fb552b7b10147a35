/*
 * Applies a hard or soft currency change from the event's VirtualGoodData to the player and sends
 * the new balance on the cross-context dispatcher, so other contexts can refresh. A game-data save
 * follows for any non-null data.
 */
using UnityEngine;
using System;

public class UpdateVirtualGoodsCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IPlayerData Player{ get; set; }

	[Inject(strange.extensions.context.api.ContextKeys.CROSS_CONTEXT_DISPATCHER)]
	public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher CrossDispatcher{ get; set; }

	public override void Execute ()
	{
		VirtualGoodData virtualGood = evt.data as VirtualGoodData;

		// Missing or mistyped event data returns early, before any save.
		if(null == virtualGood)
		{
			return;
		}

		switch(virtualGood.Type)
		{
		case VirtualGoodType.HARD:
			Player.UpdateHardCredit(virtualGood.Amount);
			// The balance sent is read after the update, so it is the new total.
			CrossDispatcher.Dispatch(DataEvents.RefreshHardCredit, Player.HardCredit);
			break;
		case VirtualGoodType.SOFT:
			Player.UpdateSoftCredit(virtualGood.Amount);
			CrossDispatcher.Dispatch(DataEvents.RefreshSoftCredit, Player.SoftCredit);
			break;
		default:
			break;
		}

		// This runs for other goods types as well, even though no balance changed.
		dispatcher.Dispatch(DataEvents.SaveGameDatas);
	}
}
