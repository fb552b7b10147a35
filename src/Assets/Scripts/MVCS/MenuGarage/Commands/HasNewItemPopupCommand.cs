/*
 * Shows a popup for at most one new item. It picks the first purchasable item whose star
 * requirement exceeds the player's old star count, whose parent lookup has id 0 and that is not
 * yet viewed.
 */
using UnityEngine;
using System.Linq;

public class HasNewItemPopupCommand : strange.extensions.command.impl.EventCommand 
{

	[Inject]
	public IItemList ItemList {get; set;}

    [Inject]
    public IPlayerData PlayerData { get; set; }

	public override void Execute()
	{
		foreach (int id in PlayerData.GetPurchasableItems(ItemList))
		{
			Item item = ItemList.GetItemById(id);
			if (item.Stars > PlayerData.OldStars && ItemList.GetParentItem(id).Id == 0 && !PlayerData.ViewedItems.Contains(id))
			{
				dispatcher.Dispatch(PopupEvents.DisplayNewItemPopup, item);
				break;
			}
		}
	}
}
