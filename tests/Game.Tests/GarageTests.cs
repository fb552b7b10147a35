/*
 * Exercises the garage popup: opening it from the home button or from a level's challenge popup,
 * browsing items with arrows and tabs, buying with soft or hard credits, build timers,
 * acceleration, upgrades, equipping and saving. OpenGarage seeds the wallet, stars and Facebook
 * state inside EnterMenu's setup action, dismisses the nightmare info popup, then clicks into the
 * garage. Click, Text and CellText address widgets under the garage root. BuildTimeGoesBy shifts a
 * purchased item's start time into the past, and a following "frames" command lets the garage
 * react to the shortened timer.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Branono;
using UnityEngine;
using Xunit;
using static Play;

public class GarageTests : IDisposable
{
	const string Garage = "GaragePopup(Clone)/Garage/";
	const string HudButton = "MenuRoot/HUD/Buttons/GarageButton";

	// Closing the garage saves the player: close it while this test's data folder is still the current one.
	public void Dispose ()
	{
		Engine.Reset ();
	}

	/// <summary>
	/// Levels 1 to stars each get Stars (level). With facebook set, the player connects on the
	/// loading screen before the wallet is filled.
	/// </summary>
	static void OpenGarage (int soft = 0, int hard = 0, int stars = 0, bool facebook = false, bool fromChallenge = false)
	{
		EnterMenu (() => {
			if (facebook)
				Play.Run ("click LoadingScene/ButtonGroup/ConnectButton");
			Player.UpdateSoftCredit (soft);
			Player.UpdateHardCredit (hard);
			for (int level = 1; level <= stars; level++)
				Stars (level);
		});
		Play.Run ("click NewNightmareInfoPopup(Clone)/Popup/CloseButton");
		// Only this path shows the garage's PlayButton; the home button opens the garage without
		// it.
		if (fromChallenge) {
			Play.Run ("click MenuRoot/ScrollView/Levels/Cloud1");
			Play.Run ("click ChallengePopup(Clone)/Popup/PlayButton");
		} else
			Play.Run ("click " + HudButton);
	}

	static void Click (string button)
	{
		Play.Run ("click " + Garage + button);
	}

	static string Text (string label)
	{
		return Play.Text (Garage + label);
	}

	/// <summary>
	/// Single throws if zero or several cells carry the id, which fails the test rather than
	/// reading the wrong cell.
	/// </summary>
	static string CellText (int id, string label)
	{
		ScrollableItem cell = GameObject.Find (Garage + "ScrollView").GetComponentsInChildren<ScrollableItem> ().Single (c => c.Item.Id == id);
		return cell.transform.Find (label).GetComponent<UILabel> ().text;
	}

	/// <summary>
	/// Reads the save file the game writes into the current data folder.
	/// </summary>
	static string Saved ()
	{
		return File.ReadAllText (Path.Combine (Engine.DataPath, "UserData.json"));
	}

	/// <summary>
	/// Moves the build start back by seconds, as if that much time had passed. For example, 60
	/// seconds turns a timer showing 00:01:5x into 00:00:5x.
	/// </summary>
	static void BuildTimeGoesBy (int id, int seconds)
	{
		PurchasedItem item = Player.PurchasedItems.Single (i => i.Id == id);
		item.Time = item.Time.AddSeconds (-seconds);
	}

	[Fact]
	public void OpensFromTheHomeAndTheChallengeBrowsesAndShowsNewUntilSeen ()
	{
		OpenGarage (stars: 4);
		Assert.False (Shown (Garage + "PlayButton"));
		Assert.Equal ("Booster 1", Text ("ItemDescription/NameLabel"));
		Assert.True (Shown (Garage + "BoosterTab/NewIcon"));
		// Only the item shown first counts as viewed. The cockpit tab then adds 14 (the
		// right-arrow item) and 1, in that order.
		Assert.Equal (new[] { 4 }, Player.ViewedItems);
		Click ("ScrollViewRight/Arrow");
		Assert.Equal ("Booster 4", Text ("ItemDescription/NameLabel"));
		Assert.False (Shown (Garage + "BoosterTab/NewIcon"));
		Click ("ScrollViewLeft/Arrow");
		Assert.Equal ("Booster 1", Text ("ItemDescription/NameLabel"));
		Click ("CockpitTab");
		Assert.Equal ("Cockpit 1", Text ("ItemDescription/NameLabel"));
		Assert.True (Shown (Garage + "CockpitTab/NewIcon"));
		Assert.Equal (new[] { 4, 14, 1 }, Player.ViewedItems);
		Assert.Contains (((InsightsTracker)ServiceLocator.Instance.Insights).Events, e => e.Key == InsightsEvent.OpenShopTopTabs);
		Click ("CloseButton");
		Assert.False (Shown (Garage));
		Assert.True (Shown (HudButton));

		Play.Run ("click MenuRoot/ScrollView/Levels/Cloud1");
		Play.Run ("click ChallengePopup(Clone)/Popup/PlayButton");
		Assert.True (Shown (Garage + "PlayButton"));
	}

	[Fact]
	public void BuyingPaysStartsTheTimerAndSavesOrOpensTheStoreWhenShort ()
	{
		OpenGarage (soft: 300, stars: 4);
		Click ("ScrollViewRight/Arrow");
		Click ("BuildButton");
		// Building item 14 costs 250, so 300 leaves 50. Its timer then starts just under two
		// minutes.
		Assert.Equal (50, Player.SoftCredit);
		Assert.StartsWith ("00:01:5", CellText (14, "TimerGroup/TimerLabel"));
		Assert.Equal ("Accelerate", Text ("BuildLabel"));
		Assert.Contains ("{\"id\":\"14\"", Saved ());

		// Counts store openings from the moment the listener is added; the cockpit item costs more
		// than the 50 left.
		int store = 0;
		Menu.dispatcher.AddListener (PopupEvents.DisplayInAppPopup, () => store++);
		Click ("CockpitTab");
		Click ("ScrollViewRight/Arrow");
		Click ("BuildButton");
		Assert.Equal (1, store);
		Assert.Equal (50, Player.SoftCredit);
		Assert.DoesNotContain (Player.PurchasedItems, i => i.Id == 13);
	}

	[Fact]
	public void AcceleratingPaysHardCreditsAFinishedBuildIsEquippedAndUpgradeBuildsTheNextLevel ()
	{
		OpenGarage (soft: 400, hard: 10, stars: 4);
		Click ("ScrollViewRight/Arrow");
		Click ("BuildButton");
		// Acceleration costs 8 hard credits, so 10 leaves 2, and the finished item is equipped at
		// once.
		Assert.Equal ("8", Text ("BuildButton/PriceLabel"));
		Click ("BuildButton");
		Assert.Equal (2, Player.HardCredit);
		Assert.Equal (14, Player.Equipment [ItemType.Booster]);
		Assert.True (Shown (Garage + "MaxButton"));

		Click ("ScrollViewLeft/Arrow");
		// The first booster costs nothing to equip. Upgrading it takes the remaining 400 - 250 =
		// 150 soft credits, leaving 0.
		Click ("BuildButton");
		Assert.Equal (4, Player.Equipment [ItemType.Booster]);
		Assert.Equal ("Upgrade", Text ("BuildLabel"));
		Click ("BuildButton");
		Assert.Equal (0, Player.SoftCredit);
		Assert.Equal ("Booster 2", Text ("ItemDescription/NameLabel"));
		Assert.Equal ("Accelerate", Text ("BuildLabel"));
	}

	[Fact]
	public void EquipmentIsSavedWhenTheGarageClosesAndPlayLaunchesTheGameWithIt ()
	{
		OpenGarage (stars: 4);
		Click ("BuildButton");
		Click ("CloseButton");
		// The equipment only reaches the save file once the garage is closed.
		Assert.Contains ("\"equipment\":{\"2\":\"4\"}", Saved ());

		OpenGarage (stars: 4, fromChallenge: true);
		Click ("BuildButton");
		Click ("HelmetTab");
		Click ("BuildButton");
		Assert.Equal (4, Player.Equipment [ItemType.Booster]);
		Assert.Equal (10, Player.Equipment [ItemType.Helmet]);
		Click ("PlayButton");
		Play.Run ("frames 60");
		Assert.Equal ("GameScene", Engine.CurrentScene);
	}

	[Fact]
	public void PlaySharesEachEquippedItemOnFacebook ()
	{
		OpenGarage (stars: 4, facebook: true, fromChallenge: true);
		Click ("BuildButton");
		Click ("HelmetTab");
		Click ("BuildButton");
		FB.Posted.Clear ();
		Click ("PlayButton");
		// Clearing the posts first leaves exactly one post per equipped item. The item name
		// appears in the post encoded in Base64.
		Assert.Equal (2, FB.Posted.Count);
		Assert.All (FB.Posted, p => Assert.StartsWith ("me/spacedogjourney:use equipment=", p));
		Assert.Contains (FB.Posted, p => p.Contains (Convert.ToBase64String (Encoding.UTF8.GetBytes ("Helmet 1"))));
	}

	[Fact]
	public void BuildNeedsTheItemsStarsAndChargesItsOwnCurrency ()
	{
		OpenGarage (soft: 300, stars: 3);
		Click ("ScrollViewRight/Arrow");
		// With only 3 stars, the next booster's button is dimmed to 0.4 alpha, and clicking it
		// buys nothing.
		Assert.Equal (0.4f, GameObject.Find (Garage + "BuildButton").GetComponent<UISprite> ().alpha);
		Click ("BuildButton");
		Assert.Empty (Player.PurchasedItems);
		Assert.Equal (300, Player.SoftCredit);

		OpenGarage (soft: 300, hard: 5, stars: 4);
		Click ("HelmetTab");
		Click ("ScrollViewRight/Arrow");
		// This helmet is priced in hard credits; buying it spends all 5 and leaves the soft
		// credits untouched.
		Assert.Equal ("HardCreditIcon", GameObject.Find (Garage + "BuildButton/CurrencyIconSprite").GetComponent<UISprite> ().spriteName);
		Click ("BuildButton");
		Assert.Equal (0, Player.HardCredit);
		Assert.Equal (300, Player.SoftCredit);
	}

	[Fact]
	public void AcceleratePriceFallsWithTheTimeLeftAndAFinishedBuildIsFree ()
	{
		OpenGarage (soft: 250, hard: 10, stars: 4);
		Click ("ScrollViewRight/Arrow");
		Click ("BuildButton");
		// After 60 of the roughly 120 seconds, the acceleration price halves from 8 to 4.
		BuildTimeGoesBy (14, 60);
		Play.Run ("frames 40");
		Assert.Equal ("4", Text ("BuildButton/PriceLabel"));
		Assert.StartsWith ("00:00:5", CellText (14, "TimerGroup/TimerLabel"));
		// Another 60 seconds finishes the build. It is equipped without spending hard credits, so
		// all 10 remain.
		BuildTimeGoesBy (14, 60);
		Play.Run ("frames 1");
		Assert.Equal (14, Player.Equipment [ItemType.Booster]);
		Assert.Equal (10, Player.HardCredit);
		Assert.True (Shown (Garage + "MaxButton"));
	}

	[Fact]
	public void UpgradePaysEachNextLevelUntilTheLast ()
	{
		// 550 soft credits pay the whole upgrade chain: 150, then 400, leaving 0.
		OpenGarage (soft: 550, stars: 4);
		Click ("BuildButton");
		Assert.Equal ("150", Text ("BuildButton/PriceLabel"));
		Click ("BuildButton");
		BuildTimeGoesBy (5, 60);
		Play.Run ("frames 1");
		Assert.Equal (5, Player.Equipment [ItemType.Booster]);
		Assert.Equal ("400", Text ("BuildButton/PriceLabel"));
		Click ("BuildButton");
		BuildTimeGoesBy (6, 600);
		Play.Run ("frames 1");
		Assert.Equal (0, Player.SoftCredit);
		Assert.Equal (6, Player.Equipment [ItemType.Booster]);
		Assert.True (Shown (Garage + "MaxButton"));
		Assert.False (Shown (Garage + "BuildButton"));
	}

	[Fact]
	public void AFinishedBuildIsValidatedOnceWhateverTheTabsVisited ()
	{
		OpenGarage (soft: 250, stars: 4);
		Click ("ScrollViewRight/Arrow");
		Click ("BuildButton");
		Click ("CockpitTab");
		Click ("BoosterTab");
		int validated = 0;
		// The listener is added after the tab switches, so it only counts the validation of the
		// finished build. Exactly 1 proves that revisiting tabs does not validate it twice.
		Menu.dispatcher.AddListener (GarageEvents.ValidateItem, () => validated++);
		BuildTimeGoesBy (14, 120);
		Play.Run ("frames 1");
		Assert.Equal (14, Player.Equipment [ItemType.Booster]);
		Assert.Equal (1, validated);
	}

	[Fact]
	public void ArrowsLeaveOutTheLevelAnUpgradeReplaced ()
	{
		OpenGarage (soft: 150, stars: 4);
		Click ("BuildButton");
		Click ("BuildButton");
		// Building the first booster and upgrading it shows "Booster 2". The arrows then skip the
		// replaced "Booster 1".
		Assert.Equal ("Booster 2", Text ("ItemDescription/NameLabel"));
		Click ("ScrollViewLeft/Arrow");
		Assert.Equal ("Booster 4", Text ("ItemDescription/NameLabel"));
		Click ("ScrollViewLeft/Arrow");
		Assert.NotEqual ("Booster 1", Text ("ItemDescription/NameLabel"));
	}
}
