/// <summary>
/// Lists item kinds, plus handlers for item selection, upgrade and build-time updates.
/// </summary>
public enum ItemType
{
	Cockpit,
	Glider,
	Booster,
	Helmet
}

public delegate void ItemSelectedEventHandler(Item item);
public delegate void ItemUpgradedEventHandler(Item item);
public delegate void ItemBuildTimeUpdatedEventHandler(Item item, int time);
