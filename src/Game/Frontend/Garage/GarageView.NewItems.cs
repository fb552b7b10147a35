/*
 * Tells whether the garage holds an item of the given type whose parent item has Id 0, that the
 * star count unlocks, and that is neither viewed nor purchased.
 */
using System.Linq;

public partial class GarageView
{
    private bool HasNewItem(ItemType type)
    {
        return this.ItemList.Cast<Item>().Any(item => item.Type == type && this.ItemList.GetParentItem(item.Id).Id == 0 &&
            this.StarCount >= item.Stars && !this.ViewedItems.Contains(item.Id) && !this.PurchasedItems.Any(p => p.Id == item.Id));
    }
}
