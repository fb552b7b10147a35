using System.Linq;

public partial class GarageView
{
    private bool HasNewItem(ItemType type)
    {
        for (int i = 0; i < this.ItemList.Count; i++)
        {
            var item = this.ItemList[i];
            if (item.Type == type && this.ItemList.GetParentItem(item.Id).Id == 0 && this.StarCount >= item.Stars && !this.ViewedItems.Contains(item.Id) &&
                this.PurchasedItems.FirstOrDefault(p => p.Id == item.Id) == null)
            {
                return true;
            }
        }

        return false;
    }
}
