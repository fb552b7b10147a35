/// <summary>
/// Shop open and close event ids as int constants that can be passed directly as TrackEvent ids.
/// </summary>
public static class InsightsEvent
{
	public const int OpenShopTopTabs = 140001;
	public const int OpenShopBottomTabs = 140002;
	public const int OpenShopLeftTabs = 140003;
	public const int OpenShopRightTabs = 140004;
	public const int CloseShop = 140005;
}
