/*
 * Equips an item in its type slot once the player data validates it, then sends the equipment and
 * a refresh for that item to the garage; a failed validation changes nothing.
 */
using UnityEngine;

public class ValidateItemCommand : strange.extensions.command.impl.EventCommand 
{
	[Inject]
	public IPlayerData Data {get; set;}
	[Inject]
    public IItemList ItemList { get; set; }
	
	public override void Execute()
	{
		if(Data.ValidateItem((int)evt.data) == true)
		{
            Item item = ItemList.GetItemById((int)evt.data);
            Data.Equipment[item.Type] = item.Id;

            dispatcher.Dispatch(GarageEvents.ReturnEquipment, Data.Equipment);
			dispatcher.Dispatch(GarageEvents.Refresh, item.Id);
		}
	}
}
