/*
 * Drives the garage screen, where the player browses, builds, speeds up, upgrades and equips items
 * of four types (cockpit, booster, glider, helmet) shown in a horizontal scroll row. Initialize
 * must run first: it finds the child widgets by name, wires their click handlers, selects a tab
 * and dispatches requests for the item list, viewed items, star count, purchased items and
 * equipment. Refresh does nothing until Equipment, ItemList and PurchasedItems are all set. After
 * that it rebuilds the equipped sprites, the "new" badges, the scroll row, the stat labels and the
 * selected item. Update eases the scroll row each frame toward the selected item, and Clear
 * removes the click handlers that Initialize added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Branono;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector;
using strange.extensions.mediation.impl;
using strange.extensions.pool.api;
using UnityEngine;
using Branono.Services;

public partial class GarageView : EventView
{
    /// <summary>
    /// GetItemPosition multiplies a root item's index in the row by this width, so the third root
    /// item is scrolled to 2 * 202 = 404; UpdateItems lays items out by each ItemSprite's own
    /// width, and scroll targets only line up with the row while those widths equal this value.
    /// </summary>
    private const int WIDTH_SCROLLABLEITEM = 202;

    /// <summary>
    /// Sprite names written to currencySprite, so the build button shows which currency its price
    /// is in.
    /// </summary>
    private const string ICON_SOFTCREDIT = "SoftCreditIcon";
    private const string ICON_HARDCREDIT = "HardCreditIcon";

    private const string SCROLLVIEW = "ScrollView";

    /// <summary>
    /// These are public because callers pass them to SelectTab; they also have to equal the tab
    /// GameObjects' names, because OnTabClick switches on sender.name.
    /// </summary>
    public const string TAB_COCKPIT = "CockpitTab";
    public const string TAB_BOOSTER = "BoosterTab";
    public const string TAB_GLIDER = "GliderTab";
    public const string TAB_HELMET = "HelmetTab";

    /// <summary>
    /// Each of these names is looked up with FindChild in Initialize, so renaming a child in the
    /// prefab without changing its constant breaks that lookup.
    /// </summary>
    private const string BUTTON_PLAY = "PlayButton";
    private const string BUTTON_CLOSE = "CloseButton";

    private const string LABEL_NAME = "NameLabel";
    private const string LABEL_BUILD = "BuildLabel";
    private const string BUTTON_BUILD = "BuildButton";
    private const string LABEL_PRICE = "PriceLabel";
    private const string BUTTON_MAX = "MaxButton";

    private const string GROUP_DESCRIPTION = "ItemDescription";
    private const string LABEL_TOP = "TopLabel";
    private const string LABEL_MIDDLE = "MiddleLabel";
    private const string LABEL_BOTTOM = "BottomLabel";
    private const string BAR_TOP = "TopBar";
    private const string BAR_MIDDLE = "MiddleBar";
    private const string BAR_BOTTOM = "BottomBar";
    private const string LABEL_DESCRIPTION = "DescriptionLabel";

    private const string GROUP_LEFT = "ScrollViewLeft";
    private const string GROUP_RIGHT = "ScrollViewRight";
    private const string SPRITE_ARROW = "Arrow";

    private const string SPRITE_CURRENCY = "CurrencyIconSprite";

    private const string ICON_NEW = "NewIcon";

    /// <summary>
    /// All widget references below are filled by Initialize and are null before it runs.
    /// </summary>
    private GameObject playButton;
    private GameObject maxButton;
    private GameObject buildButton;
    private GameObject closeButton;

    private GameObject cockpitTab;
    private GameObject boosterTab;
    private GameObject gliderTab;
    private GameObject helmetTab;
    private GameObject cockpitNewIcon;
    private GameObject boosterNewIcon;
    private GameObject gliderNewIcon;
    private GameObject helmetNewIcon;

    private GameObject leftButton;
    private GameObject rightButton;

    private UIScrollView scrollView;
    private UIPanel scrollPanel;

    private UILabel topLabel;
    private UILabel middleLabel;
    private UILabel bottomLabel;

    private GarageBarController topBar;
    private GarageBarController middleBar;
    private GarageBarController bottomBar;
    private UILabel nameLabel;
    private UILabel priceLabel;
    private UILabel buildLabel;
    private UILabel descriptionLabel;
    private UISprite currencySprite;

    /// <summary>
    /// Instantiated by UpdateItems only when no existing scroll child already shows the item.
    /// </summary>
    public GameObject scrollableItemPrefab;

    /// <summary>
    /// Both come from the two DBSprite components on the "Sprite" child; UpdateEquipment sends
    /// glider slots to gliderSprite and the slots of every other type to baseSprite.
    /// </summary>
    private DBSprite baseSprite;
    private DBSprite gliderSprite;

    /// <summary>
    /// Set only by SelectTab; it filters the scroll items, the arrow navigation, the stat labels
    /// and the stat bars.
    /// </summary>
    private ItemType selectedType;
    /// <summary>
    /// Update compares this with selectedItemId to detect a new selection and then recomputes
    /// toPosition; UpdateSelectedItem stores the previous id here.
    /// </summary>
    private int oldSelectedItemId;
    private int selectedItemId;
    private Item selectedItem;
    /// <summary>
    /// Target horizontal clip offset that Update eases toward; SetCursorToItem jumps straight to
    /// it.
    /// </summary>
    private float toPosition;

    /// <summary>
    /// Stays false until the first Update, which then computes the first scroll target even if the
    /// user is touching.
    /// </summary>
    private bool initialized;

    /// <summary>
    /// Only IsTouching is read: it gates item selection from the row and pauses the scroll easing.
    /// </summary>
    [Inject]
    public IInputController InputController { get; set; }

    /// <summary>
    /// These are set from outside the view; Refresh returns early while Equipment, ItemList or
    /// PurchasedItems is null.
    /// </summary>
    public ItemList ItemList { get; set; }
    public IEnumerable<PurchasedItem> PurchasedItems { get; set; }
    public Equipment Equipment { get; set; }
    public int StarCount { get; set; }
    /// <summary>
    /// Item ids already seen; an item counts as new only if its id is absent here.
    /// </summary>
    public IEnumerable<int> ViewedItems { get; set; }
    /// <summary>
    /// Read once in Initialize to show or hide the play button, so it must be set before that call.
    /// </summary>
    public bool HasPlayButton { get; set; }
    /// <summary>
    /// If still null when Initialize runs, the booster tab is chosen.
    /// </summary>
    public string SelectedTabName { get; set; }

    /// <summary>
    /// The order matters: every widget must be found before SelectTab runs, because SelectTab plays
    /// the tab tweens and calls Refresh.
    /// </summary>
    public void Initialize()
    {
        this.playButton = this.transform.FindChild(BUTTON_PLAY).gameObject;
        this.playButton.SetActive(this.HasPlayButton);
        UIEventListener.Get(this.playButton).onClick += this.OnPlayButtonClick;

        this.maxButton = this.transform.FindChild(BUTTON_MAX).gameObject;
        this.buildButton = this.transform.FindChild(BUTTON_BUILD).gameObject;
        UIEventListener.Get(this.buildButton).onClick += this.OnBuildButtonClick;
        this.currencySprite = this.buildButton.transform.FindChild(SPRITE_CURRENCY).GetComponent<UISprite>();

        this.closeButton = this.transform.FindChild(BUTTON_CLOSE).gameObject;
        UIEventListener.Get(this.closeButton).onClick += this.OnCloseButtonClick;

        // Tabs buttons
        this.cockpitTab = this.transform.FindChild(TAB_COCKPIT).gameObject;
        this.cockpitNewIcon = this.cockpitTab.transform.FindChild(ICON_NEW).gameObject;
        UIEventListener.Get(this.cockpitTab).onClick += this.OnTabClick;

        this.boosterTab = this.transform.FindChild(TAB_BOOSTER).gameObject;
        this.boosterNewIcon = this.boosterTab.transform.FindChild(ICON_NEW).gameObject;
        UIEventListener.Get(this.boosterTab).onClick += this.OnTabClick;

        this.gliderTab = this.transform.FindChild(TAB_GLIDER).gameObject;
        this.gliderNewIcon = this.gliderTab.transform.FindChild(ICON_NEW).gameObject;
        UIEventListener.Get(this.gliderTab).onClick += this.OnTabClick;

        this.helmetTab = this.transform.FindChild(TAB_HELMET).gameObject;
        this.helmetNewIcon = this.helmetTab.transform.FindChild(ICON_NEW).gameObject;
        UIEventListener.Get(this.helmetTab).onClick += this.OnTabClick;

        this.priceLabel = this.buildButton.transform.FindChild(LABEL_PRICE).GetComponent<UILabel>();
        this.buildLabel = this.transform.FindChild(LABEL_BUILD).GetComponent<UILabel>();

        var leftGroup = this.transform.FindChild(GROUP_LEFT);
        this.leftButton = leftGroup.FindChild(SPRITE_ARROW).gameObject;
        UIEventListener.Get(this.leftButton).onClick += this.OnLeftButtonClick;

        var rightGroup = this.transform.FindChild(GROUP_RIGHT);
        this.rightButton = rightGroup.FindChild(SPRITE_ARROW).gameObject;
        UIEventListener.Get(this.rightButton).onClick += this.OnRightButtonClick;

        // Item description
        var descriptionGroup = this.transform.FindChild(GROUP_DESCRIPTION);
        this.topBar = descriptionGroup.FindChild(BAR_TOP).GetComponent<GarageBarController>();
        this.middleBar = descriptionGroup.FindChild(BAR_MIDDLE).GetComponent<GarageBarController>();
        this.bottomBar = descriptionGroup.FindChild(BAR_BOTTOM).GetComponent<GarageBarController>();

        this.topLabel = descriptionGroup.FindChild(LABEL_TOP).GetComponent<UILabel>();
        this.middleLabel = descriptionGroup.FindChild(LABEL_MIDDLE).GetComponent<UILabel>();
        this.bottomLabel = descriptionGroup.FindChild(LABEL_BOTTOM).GetComponent<UILabel>();
        this.descriptionLabel = descriptionGroup.FindChild(LABEL_DESCRIPTION).GetComponent<UILabel>();

        // ScrollView
        this.scrollView = this.transform.FindChild(SCROLLVIEW).GetComponent<UIScrollView>();
        this.scrollPanel = this.transform.FindChild(SCROLLVIEW).GetComponent<UIPanel>();

        var itemDescription = this.transform.FindChild(GROUP_DESCRIPTION);
        this.nameLabel = itemDescription.FindChild(LABEL_NAME).GetComponent<UILabel>();

        // The order of the two DBSprite components on this child decides which one shows the
        // cockpit-side slots and which the glider slots.
        var sprites = this.transform.FindChild("Sprite").GetComponents<DBSprite>();
        this.baseSprite = sprites[0];
        this.gliderSprite = sprites[1];
        this.baseSprite.PlayAnimation("Base", true);
        this.gliderSprite.PlayAnimation("Base", true);

        // Refresh inside SelectTab returns early at this point because the data has not arrived
        // yet; the events dispatched below request it.
        this.SelectedTabName = this.SelectedTabName ?? TAB_BOOSTER;
        this.SelectTab(this.SelectedTabName);
        this.dispatcher.Dispatch(GarageEvents.GetItemList);
        this.dispatcher.Dispatch(GarageEvents.GetViewedItems);
        this.dispatcher.Dispatch(GarageEvents.GetStarCount);
        this.dispatcher.Dispatch(GarageEvents.GetPurchasedItems);
        this.dispatcher.Dispatch(GarageEvents.GetEquipment);
    }

    /// <summary>
    /// Walks the scroll children from last to first and skips inactive ones and those of other
    /// types; once it passes the selected item, it selects the next match. With children A, B, C
    /// and C selected, B is chosen; with A selected, nothing changes. This relies on sibling order
    /// following the row's left-to-right order.
    /// </summary>
    private void OnLeftButtonClick(GameObject sender)
    {
        bool hasFound = false;
        var itemObjects = this.scrollView.transform;
        ScrollableItem item = null;
        for (int i = itemObjects.childCount - 1; i >= 0; i--)
        {
            item = itemObjects.GetChild(i).GetComponent<ScrollableItem>();
            if (item.gameObject.activeSelf && item.Item.Type == this.selectedType)
            {
                if (!hasFound)
                {
                    if (item.Item.Id == this.selectedItemId)
                    {
                        hasFound = true;
                    }
                }
                else
                {
                    this.UpdateSelectedItem(item.Item);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Mirror of OnLeftButtonClick: walks from first to last child and selects the first active
    /// item of the selected type that follows the selected one; if the last item is selected,
    /// nothing happens.
    /// </summary>
    private void OnRightButtonClick(GameObject sender)
    {
        bool hasFound = false;
        var itemObjects = this.scrollView.transform;
        ScrollableItem item = null;
        for (int i = 0; i < itemObjects.childCount; i++)
        {
            item = itemObjects.GetChild(i).GetComponent<ScrollableItem>();
            if (item.gameObject.activeSelf && item.Item.Type == this.selectedType)
            {
                if (!hasFound)
                {
                    if (item.Item.Id == this.selectedItemId)
                    {
                        hasFound = true;
                    }
                }
                else
                {
                    this.UpdateSelectedItem(item.Item);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// If the player is logged in to Facebook, one Open Graph "use equipment" action is dispatched
    /// for each equipped item id before Continue, which is always dispatched. The image name is the
    /// item key with spaces turned into underscores and upper-cased, so "Red Booster" becomes
    /// OG_ITEM_RED_BOOSTER.png.
    /// </summary>
    private void OnPlayButtonClick(GameObject sender)
    {
        if (ServiceLocator.Instance.Facebook.IsLoggedIn)
        {
            foreach (var id in this.Equipment)
            {
                var item = this.ItemList.GetItemById(id);
                var itemKey = item.Key;
                this.dispatcher.Dispatch(
                    FBEvent.OG,
                    new FacebookOpenGraphData(
                        ServiceLocator.Instance.Localization.Get(itemKey),
                        ServiceLocator.Instance.Localization.Get(itemKey),
                        "//game.example/spacedog3/images/opengraph/OG_ITEM_" +
                        itemKey.Replace(' ', '_').ToUpper() + ".png",
                        "//appcenter.example/links/go/id/62",
                        ServiceLocator.Instance.Facebook.UserId,
                        FBSettings.AppId,
                        "spacedogjourney",
                        "use",
                        "equipment",
                        TranslationUtils.GetLocale(),
                        false,
                        null,
                        null));
            }
        }

        this.dispatcher.Dispatch(GarageEvents.Continue);
    }

    /// <summary>
    /// A purchase Time equal to the Unix epoch marks a finished build. So an item missing from
    /// PurchasedItems is bought, an item with any other Time is still building and gets
    /// accelerated, and a finished item gets upgraded.
    /// </summary>
    private void OnBuildButtonClick(GameObject sender)
    {
        var purchasedItem = this.PurchasedItems.FirstOrDefault(i => i.Id == this.selectedItemId);
        if (purchasedItem == null)
        {
            this.dispatcher.Dispatch(GarageEvents.BuyItem, this.selectedItemId);
        }
        else if (purchasedItem != null && purchasedItem.Time != DateUtils.GetUnixEpoch())
        {
            this.dispatcher.Dispatch(GarageEvents.AccelerateItem, this.selectedItemId);
        }
        else
        {
            this.dispatcher.Dispatch(GarageEvents.UpgradeItem, this.selectedItemId);
        }
    }

    private void OnCloseButtonClick(GameObject sender)
    {
        ServiceLocator.Instance.Insights.TrackEvent(InsightsEvent.CloseShop);
        // Destroys the parent object, which removes the whole garage screen and not just this
        // view.
        Destroy(this.transform.parent.gameObject);
    }

    /// <summary>
    /// Tracks an analytics event for the four known tabs, then calls SelectTab even for an unknown
    /// name.
    /// </summary>
    private void OnTabClick(GameObject sender)
    {
        switch (sender.name)
        {
            case TAB_COCKPIT:
                ServiceLocator.Instance.Insights.TrackEvent(InsightsEvent.OpenShopTopTabs);
                break;
            case TAB_BOOSTER:
                ServiceLocator.Instance.Insights.TrackEvent(InsightsEvent.OpenShopBottomTabs);
                break;
            case TAB_GLIDER:
                ServiceLocator.Instance.Insights.TrackEvent(InsightsEvent.OpenShopLeftTabs);
                break;
            case TAB_HELMET:
                ServiceLocator.Instance.Insights.TrackEvent(InsightsEvent.OpenShopRightTabs);
                break;
        }

        this.SelectTab(sender.name);
    }

    /// <summary>
    /// Fades the chosen tab in and the others out. An unknown name leaves selectedType unchanged,
    /// but the name is still stored and Refresh still runs.
    /// </summary>
    public void SelectTab(string tabName)
    {
        switch (tabName)
        {
            case TAB_COCKPIT:
                this.cockpitTab.GetComponent<TweenAlpha>().Play(true);
                this.boosterTab.GetComponent<TweenAlpha>().Play(false);
                this.gliderTab.GetComponent<TweenAlpha>().Play(false);
                this.helmetTab.GetComponent<TweenAlpha>().Play(false);
                this.selectedType = ItemType.Cockpit;
                break;
            case TAB_BOOSTER:
                this.cockpitTab.GetComponent<TweenAlpha>().Play(false);
                this.boosterTab.GetComponent<TweenAlpha>().Play(true);
                this.gliderTab.GetComponent<TweenAlpha>().Play(false);
                this.helmetTab.GetComponent<TweenAlpha>().Play(false);
                this.selectedType = ItemType.Booster;
                break;
            case TAB_GLIDER:
                this.cockpitTab.GetComponent<TweenAlpha>().Play(false);
                this.boosterTab.GetComponent<TweenAlpha>().Play(false);
                this.gliderTab.GetComponent<TweenAlpha>().Play(true);
                this.helmetTab.GetComponent<TweenAlpha>().Play(false);
                this.selectedType = ItemType.Glider;
                break;
            case TAB_HELMET:
                this.cockpitTab.GetComponent<TweenAlpha>().Play(false);
                this.boosterTab.GetComponent<TweenAlpha>().Play(false);
                this.gliderTab.GetComponent<TweenAlpha>().Play(false);
                this.helmetTab.GetComponent<TweenAlpha>().Play(true);
                this.selectedType = ItemType.Helmet;
                break;
        }

        this.SelectedTabName = tabName;
        // Calls Refresh with id 0, so the selection moves to the equipped item of the new type and
        // the row jumps there.
        this.Refresh();
    }

    /// <summary>
    /// Reacts only while a touch is active and the item differs from the current selection, so
    /// repeated callbacks for the same item do nothing.
    /// </summary>
    private void OnItemSelected(Item item)
    {
        if (this.InputController.IsTouching && item.Id != this.selectedItemId)
        {
            this.UpdateSelectedItem(item);
        }
    }

    /// <summary>
    /// Sent by a scroll item for its item; the view only forwards the id as ValidateItem.
    /// </summary>
    private void OnItemUpgraded(Item item)
    {
        this.dispatcher.Dispatch(GarageEvents.ValidateItem, item.Id);
    }

    /// <summary>
    /// A tab shows its badge when HasNewItem reports an unseen item of its type.
    /// </summary>
    private void UpdateNewIcon()
    {
        this.boosterNewIcon.SetActive(this.HasNewItem(ItemType.Booster));
        this.cockpitNewIcon.SetActive(this.HasNewItem(ItemType.Cockpit));
        this.gliderNewIcon.SetActive(this.HasNewItem(ItemType.Glider));
        this.helmetNewIcon.SetActive(this.HasNewItem(ItemType.Helmet));
    }

    /// <summary>
    /// Builds a map from slot name to visibility for each sprite and hands it to the DBSprites.
    /// Items without a slot name are skipped. Because several items can share a slot, the OR keeps
    /// a slot visible once any of its items is equipped: if "Fin" belongs to items 3 and 4 and only
    /// 4 is equipped, the entry becomes true whichever of the two comes first.
    /// </summary>
    private void UpdateEquipment()
    {
        var cockpitEquipment = new Dictionary<string, bool>();
        var gliderEquipment = new Dictionary<string, bool>();

        for (int i = 0; i < this.ItemList.Count; i++)
        {
            var slots = this.ItemList[i].Type == ItemType.Glider ? gliderEquipment : cockpitEquipment;

            //Skip empty slot names
            if (string.IsNullOrEmpty(ItemList[i].SlotName))
            {
                continue;
            }

            // Some items use the same slot,
            // The OR assignment ensures that every slot that is currently used is set to true.
            if (slots.ContainsKey(this.ItemList[i].SlotName))
            {
                slots[this.ItemList[i].SlotName] |= this.Equipment.Contains(this.ItemList[i].Id);
            }
            else
            {
                slots[this.ItemList[i].SlotName] = this.Equipment.Contains(this.ItemList[i].Id);
            }
        }

        this.baseSprite.UpdateItemSlots(cockpitEquipment);
        this.gliderSprite.UpdateItemSlots(gliderEquipment);
    }

    /// <summary>
    /// Hides every existing row child and clears its selection, then shows one entry for each root
    /// item of the selected type. Children that are not reused stay hidden.
    /// </summary>
    private void UpdateItems()
    {
        var scrollView = this.scrollView.GetComponent<UIScrollView>();

        for (int i = 0; i < scrollView.transform.childCount; i++)
        {
            scrollView.transform.GetChild(i).gameObject.SetActive(false);
            scrollView.transform.GetChild(i).GetComponent<ScrollableItem>().IsSelected = false;
        }

        int xPosition = 0;
        for (int i = 0; i < this.ItemList.Count; i++)
        {
            var item = this.ItemList[i];
            if (item.Type == this.selectedType)
            {
                // A root item is one whose parent item has id 0; upgrade levels are not given
                // entries of their own.
                if (this.ItemList.GetParentItem(item.Id).Id == 0)
                {
                    var baseId = item.Id;
                    // Climbs the upgrade chain while the next level is purchased, so the row shows
                    // the highest owned level. If base 10 upgrades to 11 (owned) and 11 upgrades
                    // to 12 (not owned), item 11 is shown. baseId keeps 10 for UpdateSprites.
                    while (this.PurchasedItems.FirstOrDefault(p => p.Id == item.Upgrade) != null)
                    {
                        item = this.ItemList.GetItemById(item.Upgrade);
                    }

                    GameObject itemObject = null;
                    // Reuses a hidden child that already shows this exact item id; otherwise a new
                    // one is instantiated from the prefab.
                    for (int child = 0; child < scrollView.transform.childCount; child++)
                    {
                        if (scrollView.transform.GetChild(child).GetComponent<ScrollableItem>().Item.Id == item.Id)
                        {
                            itemObject = scrollView.transform.GetChild(child).gameObject;
                            break;
                        }
                    }

                    if (itemObject == null)
                    {
                        itemObject = (GameObject)UnityEngine.Object.Instantiate(this.scrollableItemPrefab);
                    }

                    itemObject.SetActive(true);
                    // After reparenting, the scale is reset to one. Each entry sits at y 110, and
                    // x grows by the width of each sprite placed before it.
                    itemObject.transform.parent = scrollView.transform;
                    itemObject.transform.localScale = Vector3.one;
                    itemObject.transform.localPosition = new Vector3(xPosition, 110, 0);

                    var itemSprite = itemObject.transform.FindChild("ItemSprite").GetComponent<UISprite>();
                    xPosition += itemSprite.width;

                    var purchasedItem = this.PurchasedItems.FirstOrDefault(p => p.Id == item.Id);
                    var scrollableItem = itemObject.GetComponent<ScrollableItem>();
                    scrollableItem.UpdateSprites(baseId);
                    // Removing the handlers before adding them keeps a reused child from calling
                    // this view twice for one event.
                    scrollableItem.OnSelected -= this.OnItemSelected;
                    scrollableItem.OnUpgraded -= this.OnItemUpgraded;
                    scrollableItem.OnBuildTimeUpdated -= this.OnBuildTimeUpdated;
                    scrollableItem.OnSelected += this.OnItemSelected;
                    scrollableItem.OnUpgraded += this.OnItemUpgraded;
                    scrollableItem.OnBuildTimeUpdated += this.OnBuildTimeUpdated;
                    scrollableItem.Item = item;
                    scrollableItem.Equipment = this.Equipment;
                    // Building means purchased with a non-epoch Time, and locked means not
                    // purchased at all.
                    scrollableItem.IsBuilding = purchasedItem != null && purchasedItem.Time != DateUtils.GetUnixEpoch();
                    scrollableItem.IsLocked = purchasedItem == null;
                    // New means the player has enough stars for the item, has not viewed it and
                    // has not purchased it.
                    scrollableItem.IsNew = (this.StarCount >= item.Stars) && !ViewedItems.Contains(item.Id) &&
                                           purchasedItem == null;
                    scrollableItem.StarCount = this.StarCount;
                    scrollableItem.PurchasedData = purchasedItem;
                }
            }
        }
    }

    /// <summary>
    /// Runs for every building item's countdown but only updates the price when that item is the
    /// selected one, turning the remaining seconds into the accelerate price.
    /// </summary>
    private void OnBuildTimeUpdated(Item item, int timeLeft)
    {
        if (this.selectedItem.Id == item.Id)
        {
            var price = this.selectedItem.GetAcceleratePrice(timeLeft);
            this.priceLabel.text = price.ToString();
        }
    }

    /// <summary>
    /// The bottom stat row is shown only for cockpits. Each bar's Max sets the value that fills it
    /// completely, so a booster power of 50 fills half of the top bar (Max 100).
    /// </summary>
    private void UpdateLabels()
    {
        this.topLabel.gameObject.SetActive(true);
        this.topBar.gameObject.SetActive(true);
        this.middleLabel.gameObject.SetActive(true);
        this.middleBar.gameObject.SetActive(true);

        this.bottomLabel.gameObject.SetActive(this.selectedType == ItemType.Cockpit);
        this.bottomBar.gameObject.SetActive(this.selectedType == ItemType.Cockpit);

        switch (this.selectedType)
        {
            case ItemType.Booster:
                this.topBar.Max = 100;
                this.middleBar.Max = 0.25f;
                this.topLabel.text = ServiceLocator.Instance.Localization.Get("Power");
                this.middleLabel.text = ServiceLocator.Instance.Localization.Get("Consumption");
                break;
            case ItemType.Cockpit:
                this.topBar.Max = 65;
                this.middleBar.Max = 28;
                this.bottomBar.Max = 0.5f;
                this.topLabel.text = ServiceLocator.Instance.Localization.Get("Regeneration");
                this.middleLabel.text = ServiceLocator.Instance.Localization.Get("Weight");
                this.bottomLabel.text = ServiceLocator.Instance.Localization.Get("Sturdiness");
                break;
            case ItemType.Glider:
                this.topBar.Max = 0.5f;
                this.middleBar.Max = 0.15f;
                this.topLabel.text = ServiceLocator.Instance.Localization.Get("Braking");
                this.middleLabel.text = ServiceLocator.Instance.Localization.Get("Consumption");
                break;
            case ItemType.Helmet:
                this.topBar.Max = 1;
                this.middleBar.Max = 1;
                this.topLabel.text = ServiceLocator.Instance.Localization.Get("Awesomeness");
                this.middleLabel.text = ServiceLocator.Instance.Localization.Get("Coolness");
                break;
        }
    }

    /// <summary>
    /// With id 0, picks the equipped item of the selected type, or the first item of that type if
    /// none is equipped (equipment id 0), and snaps the row to it. With a non-zero id, the row is
    /// not snapped and Update eases toward the new selection.
    /// </summary>
    public void Refresh(int id = 0)
    {
        if (this.Equipment == null || this.ItemList == null || PurchasedItems == null)
        {
            return;
        }

        if (id == 0)
        {
            id = this.Equipment[this.selectedType];
            if (id == 0)
            {
                id = this.ItemList.GetFirstItemByType(this.selectedType).Id;
            }

            this.SetCursorToItem(id);
        }

        this.UpdateEquipment();
        this.UpdateNewIcon();
        this.UpdateItems();
        this.UpdateLabels();
        this.UpdateSelectedItem(this.ItemList.GetItemById(id));
    }

    /// <summary>
    /// Shows one item's name, description, build button, price and stats. Selecting a finished
    /// purchased item also equips it, and selecting an unlocked unpurchased item marks it as
    /// viewed.
    /// </summary>
    private void UpdateSelectedItem(Item item)
    {
        // Saving the previous id lets Update notice the change and move the scroll target.
        this.oldSelectedItemId = this.selectedItemId;

        this.selectedItemId = item.Id;
        this.selectedItem = item;
        // Ids of 0 or below get blank name and description labels and no build button.
        if (item.Id > 0)
        {
            this.nameLabel.text = ServiceLocator.Instance.Localization.Get(item.Key);
            // A description of "-" is shown as empty instead of being looked up.
            this.descriptionLabel.text = item.Description == "-" ? string.Empty : ServiceLocator.Instance.Localization.Get(item.Description);
        }
        else
        {
            this.nameLabel.text = string.Empty;
            this.descriptionLabel.text = string.Empty;
        }

        var purchasedItem = this.PurchasedItems.FirstOrDefault(d => d.Id == item.Id);

        // Build is allowed when the item is unpurchased and the star count is high enough, or when
        // it is purchased and either has a next level or is still building. With StarCount 5 and
        // Stars 7, an unpurchased item keeps its visible price, but its button is disabled and
        // dimmed to alpha 0.4.
        var isPurchasable = (purchasedItem == null && StarCount >= item.Stars) ||
                            (purchasedItem != null && ((item.Upgrade > 0) ||
                            (purchasedItem.Time != DateUtils.GetUnixEpoch())));

        this.buildButton.GetComponent<UIButton>().enabled = isPurchasable;
        this.buildButton.GetComponent<UISprite>().alpha = isPurchasable ? 1 : 0.4f;
        var displayBuildButton = true;

        if (item.Id > 0)
        {
            if (purchasedItem == null)
            {
                this.buildLabel.text = ServiceLocator.Instance.Localization.Get("Build");
                // An unpurchased item is priced in hard credits when it has any, otherwise in soft
                // credits.
                if (item.HardCredits > 0)
                {
                    this.currencySprite.spriteName = ICON_HARDCREDIT;
                    this.priceLabel.text = item.HardCredits.ToString();
                }
                else
                {
                    this.currencySprite.spriteName = ICON_SOFTCREDIT;
                    this.priceLabel.text = item.SoftCredits.ToString();
                }
            }
            else if (purchasedItem.Time != DateUtils.GetUnixEpoch())
            {
                this.currencySprite.spriteName = ICON_HARDCREDIT;
                this.buildLabel.text = ServiceLocator.Instance.Localization.Get("Accelerate");
                // Seconds left are purchase Time plus BuildTime minus now: bought 100 s ago with
                // BuildTime 300 leaves 200 s to price.
                var price = item.GetAcceleratePrice((int)(purchasedItem.Time.AddSeconds(item.BuildTime) - DateTime.UtcNow).TotalSeconds);
                this.priceLabel.text = price.ToString();
            }
            else if (item.Upgrade != 0)
            {
                // Upgrade price is the price of the next level item
                var nextLevelItem = this.ItemList.GetItemById(item.Upgrade);
                this.currencySprite.spriteName = ICON_SOFTCREDIT;
                this.buildLabel.text = ServiceLocator.Instance.Localization.Get("Upgrade");
                this.priceLabel.text = nextLevelItem.SoftCredits.ToString();
            }
            else
            {
                // A finished item with no next level has nothing to build, so the max button
                // replaces the build button.
                displayBuildButton = false;
            }
        }
        else
        {
            displayBuildButton = false;
        }

        this.buildLabel.gameObject.SetActive(displayBuildButton);
        this.buildButton.gameObject.SetActive(displayBuildButton);
        this.maxButton.SetActive(!displayBuildButton);

        // A finished purchased item is equipped as soon as it is selected, and the equipped
        // sprites are redrawn.
        if (purchasedItem != null)
        {
            // Item is purchased and unlocked; we can put it into the equipment.
            if (purchasedItem.Time == DateUtils.GetUnixEpoch())
            {
                this.Equipment[item.Type] = item.Id;

                this.UpdateEquipment();
            }
        }
        else if (this.StarCount >= item.Stars)
        {
            // Item isn't purchased but it is unlocked; we can mark it as seen.
            this.dispatcher.Dispatch(GarageEvents.SetViewedItem, item.Id);
            this.UpdateNewIcon();
        }

        // Bars compare the equipped item with the selected one. When the selection is the equipped
        // item and it has a next level, the comparison uses that next level to preview the gain
        // from upgrading.
        Item currentItem = this.ItemList.GetItemById(this.Equipment[this.selectedType]);
        if (item.Id == currentItem.Id && item.Upgrade != 0)
        {
            item = this.ItemList.GetItemById(item.Upgrade);
        }

        // Each Fill receives the equipped value first and the compared value second. Sturdiness is
        // drawn as 1 - Solidity, so a solidity of 0.8 gives 0.2 against a Max of 0.5.
        switch (this.selectedType)
        {
            case ItemType.Booster:
                this.topBar.Fill(currentItem.Vector2.magnitude, item.Vector2.magnitude);
                this.middleBar.Fill(currentItem.Consumption, item.Consumption);
                break;
            case ItemType.Cockpit:
                this.topBar.Fill(currentItem.TicksPerSecond, item.TicksPerSecond);
                this.middleBar.Fill(currentItem.Weight, item.Weight);
                this.bottomBar.Fill(1 - currentItem.Solidity, 1 - item.Solidity);
                break;
            case ItemType.Glider:
                this.topBar.Fill(currentItem.Vector2.y, item.Vector2.y);
                this.middleBar.Fill(currentItem.Consumption, item.Consumption);
                break;
            case ItemType.Helmet:
                this.topBar.Fill(currentItem.Vector1.x, item.Vector1.x);
                this.middleBar.Fill(currentItem.Vector1.y, item.Vector1.y);
                break;
        }
    }

    /// <summary>
    /// While the user is touching after the first frame, the easing stops so the drag is not
    /// fought.
    /// </summary>
    private void Update()
    {
        if (this.InputController.IsTouching && this.initialized)
        {
            return;
        }

        // The target is recomputed only when the selection changes or on the first frame, and the
        // two ids are then made equal again.
        if (this.oldSelectedItemId != this.selectedItemId || !this.initialized)
        {
            this.initialized = true;
            this.toPosition = this.GetItemPosition(this.selectedItemId);
            this.oldSelectedItemId = this.selectedItemId;
        }

        // Each frame covers a quarter of the remaining distance: moving from 0 to 404 gives 101,
        // then 176.75, then about 233.6, approaching the target without reaching it exactly.
        var lerpMultiplier = 0.25f;
        this.scrollPanel.clipOffset = Vector2.Lerp(
                this.scrollPanel.clipOffset,
                new Vector2(this.toPosition, this.scrollPanel.clipOffset.y),
                lerpMultiplier);

        // The transform moves by the negative of the clip offset; since the panel and the scroll
        // view are on the same object, the clip area stays in place on screen while the content
        // under it slides.
        this.scrollView.transform.localPosition = Vector3.Lerp(
            this.scrollView.transform.localPosition,
            new Vector3(-this.toPosition, this.scrollPanel.transform.localPosition.y, this.scrollPanel.transform.localPosition.z),
            lerpMultiplier);
    }

    /// <summary>
    /// Jumps to the item with no easing, setting the clip offset and position the same way Update
    /// does.
    /// </summary>
    private void SetCursorToItem(int itemId)
    {
        this.toPosition = this.GetItemPosition(itemId);
        this.scrollPanel.clipOffset = new Vector2(this.toPosition, this.scrollPanel.clipOffset.y);
        this.scrollView.transform.localPosition = new Vector3(-this.toPosition, this.scrollPanel.transform.localPosition.y, this.scrollPanel.transform.localPosition.z);
    }

    /// <summary>
    /// Climbs from the item to its root, then counts the root items of the selected type before it
    /// in ItemList order and returns that count times the item width. If the root is not found, the
    /// count covers every root of the type, which places the target past the last entry.
    /// </summary>
    private int GetItemPosition(int itemId)
    {
        int position = 0;
        int id = itemId;

        var parent = this.ItemList.GetParentItem(id);
        while (parent.Id != 0)
        {
            id = parent.Id;
            parent = this.ItemList.GetParentItem(id);
        }

        for (int i = 0; i < this.ItemList.Count; i++)
        {
            if (this.ItemList[i].Type == this.selectedType)
            {
                if (this.ItemList.GetParentItem(this.ItemList[i].Id).Id == 0)
                {
                    if (this.ItemList[i].Id == id)
                    {
                        break;
                    }

                    position++;
                }
            }
        }

        return position * WIDTH_SCROLLABLEITEM;
    }

    /// <summary>
    /// Detaches the click handlers added in Initialize; the handlers on scroll items added by
    /// UpdateItems are left in place.
    /// </summary>
    public void Clear()
    {
        UIEventListener.Get(this.playButton).onClick -= this.OnPlayButtonClick;
        UIEventListener.Get(this.buildButton).onClick -= this.OnBuildButtonClick;
        UIEventListener.Get(this.closeButton).onClick -= this.OnCloseButtonClick;
        UIEventListener.Get(this.cockpitTab).onClick -= this.OnTabClick;
        UIEventListener.Get(this.boosterTab).onClick -= this.OnTabClick;
        UIEventListener.Get(this.gliderTab).onClick -= this.OnTabClick;
        UIEventListener.Get(this.helmetTab).onClick -= this.OnTabClick;
        UIEventListener.Get(this.leftButton).onClick -= this.OnLeftButtonClick;
        UIEventListener.Get(this.rightButton).onClick -= this.OnRightButtonClick;
    }
}
