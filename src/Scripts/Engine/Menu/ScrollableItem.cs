/*
 * Shows one shop item in a scroll list. Awake finds its child widgets by name, and Update redraws
 * them each frame from the properties set by its owner: Item, PurchasedData, Equipment, StarCount
 * and the lock, new and building flags. The item selects itself when clicked or when it comes
 * within 0.3 horizontally of its grandparent, raising OnSelected each time it becomes selected.
 * While a purchase time is set, Update counts down the build time. It raises OnBuildTimeUpdated
 * for the selected item and OnUpgraded after the time runs out.
 */
using System;
using UnityEngine;
using Holoville.HOTween;
using Branono;

public class ScrollableItem : MonoBehaviour {
    #region Constants and events

    private const string SPRITE_TICKON = "UpgradeTickOn";
    private const string SPRITE_TICKOFF = "UpgradeTickOff";

    private const string SPRITE_BOLDITEM = "BoldItemSprite";
    private const string SPRITE_ITEM = "ItemSprite";

    private const string ICON_NEW = "NewIconSprite";
    private const string ICON_EQUIP = "EquipIconSprite";

    private const string GROUP_STARS = "StarsGroup";
    private const string LABEL_STARCOUNT = "CountLabel";

    private const string GROUP_TIMER = "TimerGroup";
    private const string FOREGROUND_Bar = "ForegroundBar";
    private const string LABEL_TIMER = "TimerLabel";

    private const string GROUP_UPGRADE = "UpgradeGroup";

    private const string GROUP_BUILD = "BuildGroup";
    private const string SPRITE_SPANNER = "SpannerSprite";

    private const string GROUP_PRICE = "PriceGroup";
    private const string LABEL_PRICE = "PriceLabel";

    public event ItemSelectedEventHandler OnSelected;
    public event ItemUpgradedEventHandler OnUpgraded;


    public event ItemBuildTimeUpdatedEventHandler OnBuildTimeUpdated;

    #endregion

    #region Shop's settings accessors

    public Item Item { get; set; }
    public PurchasedItem PurchasedData { get; set; }

    public bool IsLocked { get; set; }
    public bool IsSelected { get; set; }
    public bool IsNew { get; set; }
    public bool IsBuilding { get; set; }
    public int StarCount { get; set; }
    public Equipment Equipment { get; set; }

    #endregion

    #region Private fields

    private UISprite boldItemSprite;
    private UISprite itemSprite;
    private UISprite newIconSprite;
    private GameObject equipIcon;

    private UILabel starCountLabel;
    private UILabel timerLabel;
    private UILabel priceLabel;

    private GameObject starsGroup;
    private GameObject timerGroup;
    private GameObject upgradeGroup;
    private GameObject priceGroup;
    private GameObject buildGroup;

    private Transform spannerTransform;

    private int timeLeft;

    private UISprite[] upgradeTicks;

    #endregion

    #region MonoBehaviour's Start method

    private void Awake() {
        itemSprite = transform.FindChild(SPRITE_ITEM).GetComponent<UISprite>();
        boldItemSprite = transform.FindChild(SPRITE_BOLDITEM).GetComponent<UISprite>();
        newIconSprite = transform.FindChild(ICON_NEW).GetComponent<UISprite>();
        equipIcon = transform.FindChild(ICON_EQUIP).gameObject;

        starsGroup = transform.FindChild(GROUP_STARS).gameObject;
        starCountLabel = starsGroup.transform.FindChild(LABEL_STARCOUNT).GetComponent<UILabel>();

        timerGroup = transform.FindChild(GROUP_TIMER).gameObject;
        timerLabel = timerGroup.transform.FindChild(LABEL_TIMER).GetComponent<UILabel>();

        upgradeGroup = transform.FindChild(GROUP_UPGRADE).gameObject;
        // Every child of the upgrade group is taken as a tick sprite, in child order.
        upgradeTicks = new UISprite[upgradeGroup.transform.childCount];
        for(int i = 0; i < upgradeGroup.transform.childCount; i++) {
            upgradeTicks[i] = upgradeGroup.transform.GetChild(i).GetComponent<UISprite>();
        }

        priceGroup = transform.FindChild(GROUP_PRICE).gameObject;
        priceLabel = priceGroup.transform.FindChild(LABEL_PRICE).GetComponent<UILabel>();

        buildGroup = transform.FindChild(GROUP_BUILD).gameObject;
        spannerTransform = buildGroup.transform.FindChild(SPRITE_SPANNER);

		UIEventListener.Get(gameObject).onClick += OnMouseClick;
    }

    private void Start() {
        // Item must be assigned before Start, because the star and price labels read it.
        starCountLabel.text = Item.Stars.ToString();
		priceLabel.text = Item.SoftCredits.ToString();
    }

    public void UpdateSprites(int id) {
        // An id of 0 leaves both sprites unchanged; otherwise 12 gives "12" and "12b".
        if (id != 0) {
            itemSprite.spriteName = id.ToString();
            boldItemSprite.spriteName = id + "b";
        }
    }

    #endregion

    #region Disposal method

    private void OnDestroy() {
        UIEventListener.Get(gameObject).onClick -= OnMouseClick;
    }

    #endregion

    #region Event handling methods

    private void OnMouseClick(GameObject sender) {
        Select();
    }

    private void Update() {
        // An item within 0.3 world units of its grandparent horizontally is selected; any item
        // farther away is deselected without raising an event.
        float horizontalDistance = transform.position.x - transform.parent.parent.position.x;
        if(horizontalDistance < 0.3f && horizontalDistance > -0.3f) {
            Select();
        } else {
            IsSelected = false;
        }

        // A purchase time equal to the Unix epoch is treated as having no build in progress.
        if(PurchasedData != null && PurchasedData.Time != DateUtils.GetUnixEpoch()) {
            // Remaining time is the purchase time plus Item.BuildTime seconds, minus now in UTC.
            // An item bought 100 s ago with BuildTime 3600 leaves 3500 s, shown as 00:58:20.
            TimeSpan ts = PurchasedData.Time.AddSeconds(Item.BuildTime) - DateTime.UtcNow;

            if(ts.TotalSeconds > 0 && timeLeft != ts.TotalSeconds) { 
                timeLeft =(int)ts.TotalSeconds;

                timerLabel.text =
                    ts.Hours.ToString("00") + ":" +
                    ts.Minutes.ToString("00") + ":" +
                    ts.Seconds.ToString("00");

                if(IsSelected && OnBuildTimeUpdated != null) {
                    OnBuildTimeUpdated(Item, timeLeft);
                }

            } else {

                // Once the time is used up, the item stops showing as building and OnUpgraded is
                // raised. This branch runs again on later frames while the purchase time stays
                // set.
                IsBuilding = false;

                if(OnUpgraded != null) {
                    OnUpgraded(Item);
                }
            }
        }

        // The equip icon shows when the Equipment entry for this item's type holds this item's id.
        equipIcon.SetActive(Equipment[Item.Type] == Item.Id);

        // When the star requirement is met, the item sprite shows, dimmed to 0.3 alpha until a
        // purchase record exists. When it is unmet, only the bold sprite shows, plus the star
        // count if the item is locked.
        itemSprite.enabled = StarCount >= Item.Stars;
        itemSprite.alpha = StarCount >= Item.Stars && PurchasedData != null ? 1.0f : 0.3f;
        boldItemSprite.enabled = (IsSelected && !IsLocked) || StarCount < Item.Stars;
        newIconSprite.enabled = IsNew;

        starsGroup.SetActive(IsLocked && StarCount < Item.Stars);
        timerGroup.SetActive(IsBuilding);
        buildGroup.SetActive(IsBuilding);
        upgradeGroup.SetActive(false);
        // The price shows only for locked items whose star requirement is met.
        priceGroup.SetActive(IsLocked && StarCount >= Item.Stars);

        if(IsBuilding) {
            // Turning the spanner 5 degrees per frame animates it while the item is building.
            spannerTransform.Rotate(0, 0, -5);
        }
    }

    private void Select() {
        if (!IsSelected) {
            IsSelected = true;
            // The new marker is cleared only when the item's star requirement is met.
            if(StarCount >= Item.Stars) {
                IsNew = false;
            }

            if(OnSelected != null) {
                OnSelected(Item);
            }
        }
    }

    #endregion
}
