/*
 * Tells the garage whether to show its new-item icon. The result is true when any purchasable item
 * has a parent lookup with id 0 and is not yet in the viewed list.
 */
using UnityEngine;
using System.Linq;

public class HasNewItemCommand : strange.extensions.command.impl.EventCommand 
{

	[Inject]
	public IItemList ItemList {get; set;}

    [Inject]
    public IPlayerData PlayerData { get; set; }

	public override void Execute()
	{
		bool hasNewItem = PlayerData.GetPurchasableItems(ItemList).Any(id => ItemList.GetParentItem(id).Id == 0 && !PlayerData.ViewedItems.Contains(id));
		dispatcher.Dispatch(GarageEvents.RefreshNewIcon, hasNewItem);
	}
}
