/*
 * Dispatches the player's viewed item ids on the garage's return event.
 */
using UnityEngine;

public class GetViewedItemsCommand : strange.extensions.command.impl.EventCommand 
{
    [Inject]
    public IPlayerData PlayerData { get; set; }
	
	public override void Execute()
	{
        dispatcher.Dispatch(GarageEvents.ReturnViewedItems, PlayerData.ViewedItems);
	}
}
