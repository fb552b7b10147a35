/*
 * Sends the player's purchased items to the garage, followed by a refresh carrying item id 0.
 */
using UnityEngine;

public class GetPurchasedItemsCommand : strange.extensions.command.impl.EventCommand 
{
    [Inject]
	public IPlayerData Data {get; set;}
	
	public override void Execute()
	{
        dispatcher.Dispatch(GarageEvents.ReturnPurchasedItems, Data.PurchasedItems);
        dispatcher.Dispatch(GarageEvents.Refresh, 0);
	}
}
