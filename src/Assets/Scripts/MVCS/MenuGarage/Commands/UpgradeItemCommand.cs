/*
 * Upgrades a garage item by buying the item named in its Upgrade field, with the current item's id
 * taken from the event data. A successful purchase plays sounds, refreshes the garage with the new
 * id, saves, refreshes credits and is tracked. A failed purchase opens the in-app popup with the
 * old id.
 */
using UnityEngine;

public class UpgradeItemCommand : strange.extensions.command.impl.EventCommand 
{
	[Inject]
	public IPlayerData PlayerData { get; set; }
	[Inject]
    public IItemList ItemList { get; set; }
	[Inject]
	public ISoundManager SoundManager { get; set; }
    [Inject]
    public IParseTracker ParseTracker { get; set; }

    public override void Execute()
    {
        Item item = ItemList.GetItemById((int)evt.data);

        // Next Item
        if (item.Upgrade != 0)
        {
            // From here item is the upgrade, so costs, tracking and the refresh all use the
            // upgrade's id.
            item = ItemList.GetItemById(item.Upgrade);

            if (PlayerData.BuyItem(item.Id, -item.SoftCredits, -item.HardCredits))
            {
                Branono.ServiceLocator.Instance.Insights.TrackEvent(90000 + item.Id, null);
                SoundManager.PlaySoundFX("btnPlay", false);
                SoundManager.PlaySoundFX("upgradeItem", false);

                dispatcher.Dispatch(GarageEvents.Refresh, item.Id);

                dispatcher.Dispatch(DataEvents.SaveGameDatas);
                dispatcher.Dispatch(DataEvents.RefreshSoftCredit, PlayerData.SoftCredit);
                dispatcher.Dispatch(DataEvents.RefreshHardCredit, PlayerData.HardCredit);

                ParseTracker.TrackItemPurchase(item.Id);
            }
            else
            {
                dispatcher.Dispatch(PopupEvents.DisplayInAppPopup, evt.data);
                SoundManager.PlaySoundFX("btnInactif", false);
            }
        }
        else
        {
            SoundManager.PlaySoundFX("btnInactif", false);
        }
    }
}
