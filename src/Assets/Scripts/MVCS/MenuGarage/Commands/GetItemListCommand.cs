/*
 * Dispatches the injected item list on the garage's return event.
 */
using UnityEngine;

public class GetItemListCommand : strange.extensions.command.impl.EventCommand 
{
	[Inject]
	public IItemList ItemList {get; set;}
	
	public override void Execute()
	{
		dispatcher.Dispatch (GarageEvents.ReturnItemList, ItemList);
	}
}
