/*
 * Finishes building a purchased item early for soft credit, using the item id from the event data.
 * The price depends on how many seconds of its build time remain. When the payment succeeds the
 * item is equipped, data is saved and the garage is refreshed; otherwise the in-app popup appears.
 */
using UnityEngine;
using System.Linq;
using Branono;
using System;

public class AccelerateItemCommand : strange.extensions.command.impl.EventCommand 
{

	[Inject]
    public IPlayerData PlayerData { get; set; }
	[Inject]
    public IItemList ItemList { get; set; }

    public override void Execute()
    {
        Item item = ItemList.GetItemById((int)evt.data);

        // Items with id 0 are skipped entirely.
        if (item.Id != 0)
        {
            // Get purchased item
            PurchasedItem pi = PlayerData.PurchasedItems.FirstOrDefault(i => i.Id == item.Id);

            // Only items already in the purchased list can be accelerated.
            if (pi != null)
            {
                // Check if enough SC left
                int softCreditLeft = item.GetAcceleratePrice((int) (pi.Time.AddSeconds(item.BuildTime) - DateTime.UtcNow).TotalSeconds);

                if (PlayerData.AccelerateItem((int)evt.data, 0, -softCreditLeft))
                {
                    // Equip item
                    PlayerData.Equipment[item.Type] = item.Id;

                    //Save & refresh credit
                    dispatcher.Dispatch(DataEvents.SaveGameDatas);
                    dispatcher.Dispatch(DataEvents.RefreshSoftCredit, PlayerData.SoftCredit);
                    dispatcher.Dispatch(DataEvents.RefreshHardCredit, PlayerData.HardCredit);
                    // Refresh UI
                    dispatcher.Dispatch(GarageEvents.Refresh, item.Id);
                }
                else
                {
                    dispatcher.Dispatch(PopupEvents.DisplayInAppPopup);
                }
            }
        }
    }

}
