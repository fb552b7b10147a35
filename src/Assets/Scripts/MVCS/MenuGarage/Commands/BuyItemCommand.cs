/*
 * Buys a garage item, given by id in the event data, once the player has at least as many stars as
 * the item requires. A successful purchase saves data, refreshes credits, purchased items and the
 * garage, plays sounds and is tracked. A failed purchase opens the in-app popup, and both failure
 * paths play the inactive-button sound.
 */
using UnityEngine;

public class BuyItemCommand : strange.extensions.command.impl.EventCommand 
{
	[Inject]
    public IPlayerData PlayerData { get; set; }
	[Inject]
    public IItemList ItemList { get; set; }
    [Inject]
    public ISoundManager Sound { get; set; }
    [Inject]
    public IParseTracker ParseTracker { get; set; }

    public override void Execute()
    {
        Item item = ItemList.GetItemById((int)evt.data);

        if (item.Id != 0 && PlayerData.Stars >= item.Stars)
        {
            if (PlayerData.BuyItem(item.Id, -item.SoftCredits, -item.HardCredits))
            {
                // Each item has its own insights event id, 90000 plus its id, so item 12 tracks
                // 90012.
                Branono.ServiceLocator.Instance.Insights.TrackEvent(90000 + item.Id, null);
                // Save & refresh credit
                dispatcher.Dispatch(DataEvents.SaveGameDatas);
                dispatcher.Dispatch(DataEvents.RefreshSoftCredit, PlayerData.SoftCredit);
                dispatcher.Dispatch(DataEvents.RefreshHardCredit, PlayerData.HardCredit);
                // Refresh UI
                dispatcher.Dispatch(GarageEvents.ReturnPurchasedItems, PlayerData.PurchasedItems);
                dispatcher.Dispatch(GarageEvents.Refresh, item.Id);

                Sound.PlaySoundFX("btnPlay", false);
                Sound.PlaySoundFX("upgradeItem", false);

                ParseTracker.TrackItemPurchase(item.Id);
            }
            else
            {
                dispatcher.Dispatch(PopupEvents.DisplayInAppPopup, evt.data);
                Sound.PlaySoundFX("btnInactif", false);
            }
        }
        else
        {
            Sound.PlaySoundFX("btnInactif", false);
        }
    }
}
