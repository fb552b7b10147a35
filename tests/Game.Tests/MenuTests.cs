/*
 * Tests the menu scene: the wallet and star counters, the level map, the challenge popup leading
 * into the game, settings, and the popups shown on entry (new challenge, new item, rate, Facebook
 * push, Facebook reward, nightmare) as well as interstitial ads. Each test seeds player state
 * inside EnterMenu's setup action. It then reads widgets with Shown, Text and On, or counts events
 * by adding listeners to Menu.dispatcher. ReloadMenu reloads the scene so entry popups are decided
 * again from the updated counters. EnterMenu with keepData: true restarts while keeping what was
 * saved.
 */
using System;
using Branono;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
	const string Hud = "MenuRoot/HUD/";
	const string Levels = "MenuRoot/ScrollView/Levels/";

	static MediaModel Media { get { return Global.GetOrCreate<MediaModel> (); } }

	static void ReloadMenu ()
	{
		Application.LoadLevel ("MenuScene");
		Play.Run ("frames 5");
	}

	static void TwoStarsOnLevelOne ()
	{
		// Adds the COLLECT star on top of whatever Stars (1) gives, so the map shows two stars on
		// level 1.
		Stars (1);
		Player.SetLevelStar (1, ChallengeType.COLLECT, true);
	}

	static void LevelsPlayed (int count)
	{
		for (int level = 1; level <= count; level++)
			Media.DidPlayLevel (level);
	}

	static bool Popup (string name)
	{
		return Shown ("MenuRoot/PopupContainer/" + name + "(Clone)");
	}

	/// <summary>
	/// Reads the sprite's enabled flag rather than whether its GameObject is active.
	/// </summary>
	static bool On (string cloud, string sprite)
	{
		return GameObject.Find (Levels + cloud + "/Cloud/" + sprite).GetComponent<UISprite> ().enabled;
	}

	[Fact]
	public void HomeShowsTheWalletAndItsButtonsOpenTheStore ()
	{
		EnterMenu (() => {
			Player.UpdateSoftCredit (500);
			Player.UpdateHardCredit (10);
			Stars (1);
		});
		Assert.Equal ("500", Text (Hud + "Credits/SoftCreditContainer/SoftCreditLabel"));
		Assert.Equal ("10", Text (Hud + "Credits/HardCreditContainer/HardCreditLabel"));
		Assert.Equal ("1", Text (Hud + "Stars/Level"));
		int store = 0;
		Menu.dispatcher.AddListener (PopupEvents.DisplayInAppPopup, () => store++);
		Play.Run ("click " + Hud + "Credits/BuyCreditSprite");
		Play.Run ("click " + Hud + "Lives/UpgradeLife");
		// Both the buy-credit sprite and the life upgrade button open the store, one time each.
		Assert.Equal (2, store);
	}

	[Fact]
	public void MapShowsProgressAndACloudLeadsThroughItsChallengesToTheGameAfterTheFade ()
	{
		EnterMenu (() => {
			TwoStarsOnLevelOne ();
			SeeEveryReachableItem ();
		});
		Assert.True (On ("Cloud1", "LeftStarOnSprite") && On ("Cloud1", "MiddleStarOnSprite"));
		Assert.False (On ("Cloud1", "RightStarOnSprite"));
		// With two stars, Cloud2 is open, Cloud3 is still padlocked, and Cloud4 shows the gate.
		Assert.True (On ("Cloud2", "BackgroundSprite") && !On ("Cloud2", "PadlockSprite"));
		Assert.True (On ("Cloud3", "PadlockSprite"));
		Assert.True (On ("Cloud4", "GateSprite"));

		bool withPlay = false;
		// The event data is true when the garage opens from a challenge, which is the case that
		// shows the garage's PlayButton.
		Menu.dispatcher.AddListener (PopupEvents.DisplayGaragePopup, e => withPlay = (bool)e.data);
		Play.Run ("click " + Levels + "Cloud1");
		Assert.Equal ("Level 1", Text ("ChallengePopup(Clone)/Popup/Level"));
		Assert.Equal ("Reach 100 m", Text ("ChallengePopup(Clone)/Popup/ChallengeGroup/Challenge1"));
		Assert.Equal ("hvbih-03", GameObject.Find ("ChallengePopup(Clone)/Popup/ChallengeGroup/State2").GetComponent<UISprite> ().spriteName);
		Play.Run ("click ChallengePopup(Clone)/Popup/PlayButton");
		Assert.True (withPlay);
		Assert.False (Popup ("ChallengePopup"));

		Play.Run ("frames 40");
		// Launching starts a fade. Ten frames later the menu is still showing, and the game scene
		// has loaded 30 frames after that.
		Menu.dispatcher.Dispatch (PopupEvents.ExecuteCommandLaunchGame);
		Play.Run ("frames 10");
		Assert.Equal ("MenuScene", Engine.CurrentScene);
		Play.Run ("frames 30");
		Assert.Equal ("GameScene", Engine.CurrentScene);
		// Entering a game raises both popup counters from 0 to 1.
		Assert.Equal (1, Player.LikeOrRatePopupCount);
		Assert.Equal (1, Player.PushFbPopupCount);
	}

	[Fact]
	public void SettingsToggleSoundsKeptAfterARestartConnectFacebookAndOpenThePages ()
	{
		const string Settings = "SettingPopup(Clone)/Popup/";
		EnterMenu ();
		Play.Run ("click " + Hud + "Buttons/SettingsButton");
		Assert.Equal ("On", Text (Settings + "SwitchMusic/State"));
		Play.Run ("click " + Settings + "SwitchMusic");
		Play.Run ("click " + Settings + "SwitchSoundEffect");
		Assert.Equal ("Off", Text (Settings + "SwitchMusic/State"));
		Assert.Equal ("Off", Text (Settings + "SwitchSoundEffect/State"));

		Play.Run ("click " + Settings + "SwitchConnection");
		Assert.Equal ("On", Text (Settings + "SwitchConnection/State"));
		Assert.Equal ("Alex Martin", Text (Settings + "SwitchConnection/Name"));
		Play.Run ("click " + Settings + "SwitchConnection");
		Assert.Equal ("", Text (Settings + "SwitchConnection/Name"));
		Assert.False (ServiceLocator.Instance.Facebook.IsLoggedIn);

		Play.Run ("click " + Settings + "FacebookButton");
		Assert.Contains ("facebook.com", Engine.LastURL);
		Play.Run ("click " + Settings + "TwitterButton");
		Assert.Contains ("twitter.com", Engine.LastURL);

		// The sound settings switched off above are still off after the restart.
		EnterMenu (keepData: true);
		Assert.False (Player.IsPlayingMusic || Player.IsPlayingSound);
		Play.Run ("click " + Hud + "Buttons/SettingsButton");
		Assert.Equal ("Off", Text (Settings + "SwitchMusic/State"));
	}

	[Fact]
	public void NewChallengeInfoShowsOnceAfterACompletedLevel ()
	{
		EnterMenu (() => Player.HasCompletedLevel = true);
		Assert.True (Popup ("NewChallengeInfoPopup"));
		Play.Run ("click NewChallengeInfoPopup(Clone)/Popup/CloseButton");
		// After the popup is closed once, reloading does not show it again.
		ReloadMenu ();
		Assert.False (Popup ("NewChallengeInfoPopup"));
	}

	[Fact]
	public void NewItemShowsForAGarageItemReachedSinceTheLastGameUntilTheGarageShowsIt ()
	{
		EnterMenu (() => {
			TwoStarsOnLevelOne ();
			Player.SetLevelStar (1, ChallengeType.CHECKPOINT, true);
			Player.SetLevelStar (1, ChallengeType.RECORD, true);
			// OldStars equals the current four stars, so nothing has been reached since the last
			// game and no new item popup shows.
			Player.OldStars = 4;
		});
		Assert.False (Popup ("NewItemPopup"));

		EnterMenu (() => {
			// Lowering OldStars to 1 makes items reached since then count as new. Items 14 to 16
			// are marked seen, so the popup names "Cockpit 4".
			Player.OldStars = 1;
			Player.ViewItem (14);
			Player.ViewItem (15);
			Player.ViewItem (16);
		}, true);
		Assert.Equal ("Cockpit 4", Text ("NewItemPopup(Clone)/Popup/ItemName"));
		ItemType tab = ItemType.Booster;
		Menu.dispatcher.AddListener (PopupEvents.DisplayGaragePopupAndItem, e => tab = (ItemType)e.data);
		Play.Run ("click NewItemPopup(Clone)/Popup/GarageButton");
		Assert.Equal (ItemType.Cockpit, tab);
		// Showing the item in the garage marks it seen, so the next entry shows no popup.
		Play.Run ("click GaragePopup(Clone)/Garage/ScrollViewRight/Arrow");
		Play.Run ("click GaragePopup(Clone)/Garage/CloseButton");
		EnterMenu (null, true);
		Assert.False (Popup ("NewItemPopup"));
	}

	[Fact]
	public void GarageButtonShowsNewUntilEveryReachableItemWasSeen ()
	{
		EnterMenu ();
		Assert.True (Shown (Hud + "Buttons/GarageButton/NewIcon"));
		TwoStarsOnLevelOne ();
		IItemList items = Main.injectionBinder.GetInstance<IItemList> ();
		// Only purchasable items without a parent (parent id 0) are marked seen. The RefreshStars
		// dispatch makes the button re-check and hide its new icon.
		foreach (int id in Player.GetPurchasableItems (items))
			if (items.GetParentItem (id).Id == 0)
				Player.ViewItem (id);
		Menu.dispatcher.Dispatch (DataEvents.RefreshStars, Player.Stars);
		Assert.False (Shown (Hud + "Buttons/GarageButton/NewIcon"));
	}

	[Fact]
	public void LikeOrRateWaitsForItsIntervalAndStopsAfterDontAskAgain ()
	{
		EnterMenu (() => {
			LevelsPlayed (4);
			Player.LikeOrRatePopupCount = 4;
		});
		Assert.False (Popup ("RatePafPopup"));
		// With 4 levels played, the popup stays hidden at a count of 4 and shows at 5. Showing it
		// resets the count to 0.
		Player.LikeOrRatePopupCount = 5;
		ReloadMenu ();
		Assert.True (Popup ("RatePafPopup"));
		Assert.Equal (0, Player.LikeOrRatePopupCount);

		// "NoAskAnymore" stops the popup even when the count is raised back to 5.
		Play.Run ("click RatePafPopup(Clone)/Popup/NoAskAnymore");
		Play.Run ("click RatePafPopup(Clone)/Popup/CloseButton");
		Player.LikeOrRatePopupCount = 5;
		ReloadMenu ();
		Assert.False (Popup ("RatePafPopup"));
	}

	[Fact]
	public void RatingOpensTheStorePageAndEndsTheQuestions ()
	{
		EnterMenu (() => {
			LevelsPlayed (4);
			Player.LikeOrRatePopupCount = 5;
		});
		Play.Run ("click RatePafPopup(Clone)/Popup/FacebookButton");
		Assert.Contains ("play.google.com", Engine.LastURL);
		// Rating opens the store page and disables the popup for good.
		Assert.True (Player.DisableRateItPafPopup);
		Assert.False (Popup ("RatePafPopup"));
	}

	[Fact]
	public void FacebookPushWaitsForItsIntervalAndOnlyAsksPlayersNotLoggedIn ()
	{
		EnterMenu (() => {
			LevelsPlayed (2);
			Player.PushFbPopupCount = 2;
		});
		Assert.False (Popup ("PushFBPopup"));
		// The push popup stays hidden at a count of 2 and shows at 3. After the player logs in
		// through it, it no longer shows at 3.
		Player.PushFbPopupCount = 3;
		ReloadMenu ();
		Assert.True (Popup ("PushFBPopup"));
		Assert.Equal (0, Player.PushFbPopupCount);

		Play.Run ("click PushFBPopup(Clone)/Popup/FacebookButton");
		Player.PushFbPopupCount = 3;
		ReloadMenu ();
		Assert.False (Popup ("PushFBPopup"));
	}

	[Fact]
	public void FirstFacebookConnectionIsRewardedOnceAndSaved ()
	{
		EnterMenu (() => Play.Run ("click LoadingScene/ButtonGroup/ConnectButton"));
		// The reward is added to the wallet at once; after a restart it is kept and not shown
		// again.
		Assert.Equal ("We offer you 200  Coins!", Text ("FacebookSuccessPopup(Clone)/Popup/Label"));
		Assert.Equal ("200", Text (Hud + "Credits/SoftCreditContainer/SoftCreditLabel"));
		Play.Run ("click FacebookSuccessPopup(Clone)/Popup/BtnOk");
		EnterMenu (keepData: true);
		Assert.Equal (200, Player.SoftCredit);
		Assert.False (Popup ("FacebookSuccessPopup"));
	}

	[Fact]
	public void TipsOpenFromTheHomeAndClose ()
	{
		EnterMenu ();
		Play.Run ("click " + Hud + "Buttons/TipsButton");
		Assert.True (Popup ("TipPopup"));
		Assert.False (Shown (Hud + "Buttons"));
		Play.Run ("click TipPopup(Clone)/Popup/CloseButton");
		Play.Run ("frames 1");
		Assert.False (Popup ("TipPopup"));
		Assert.True (Shown (Hud + "Buttons/TipsButton"));

		Play.Run ("click " + Hud + "Buttons/TipsButton");
		// Dispatching another popup while tips are open replaces the tips popup.
		Menu.dispatcher.Dispatch (PopupEvents.DisplayNewChallengeInfoPopup);
		Play.Run ("frames 1");
		Assert.False (Popup ("TipPopup"));
		Assert.True (Popup ("NewChallengeInfoPopup"));
	}

	/// <summary>
	/// Opens the garage, then injects three gate answers as if they came from the inbox. This opens
	/// the gate, whose popup hides the garage. Closing the gate popup leaves the menu in the state
	/// the two tests below start from.
	/// </summary>
	static void GarageHiddenByTheGateThreeFriendsOpened ()
	{
		EnterMenu (() => {
			Stars (1, 2, 3);
			Player.SetLevelStar (1, ChallengeType.COLLECT, true);
			SeeEveryReachableItem ();
			Player.LastNightmareReset = DateTime.UtcNow;
		});
		Play.Run ("click " + Hud + "Buttons/GarageButton");
		Menu.dispatcher.Dispatch (InboxEvents.GetContentSuccess, new[] {
			new InboxData ("10000002", InboxType.GATE_ANSWER),
			new InboxData ("10000003", InboxType.GATE_ANSWER),
			new InboxData ("10000004", InboxType.GATE_ANSWER)
		});
		Play.Run ("frames 1");
		Assert.False (Popup ("GaragePopup"));
		Play.Run ("click GatePopup(Clone)/Popup/CloseButton");
		Play.Run ("frames 1");
	}

	[Fact]
	public void HomeComesBackWhenAPopupOverTheGarageCloses ()
	{
		GarageHiddenByTheGateThreeFriendsOpened ();
		Assert.True (Shown (Hud + "Buttons/GarageButton"));
		// After that popup closes, the home buttons come back and Cloud5 is shown past the opened
		// gate.
		Assert.True (Shown (Levels + "Cloud5"));
	}

	[Fact]
	public void TheGarageOpenedAgainAfterAnotherPopupComesBackWhenTheStoreCloses ()
	{
		GarageHiddenByTheGateThreeFriendsOpened ();
		Play.Run ("click " + Hud + "Buttons/GarageButton");
		Play.Run ("click GaragePopup(Clone)/Garage/ScrollViewRight/Arrow");
		Assert.Equal ("Booster 4", Text ("GaragePopup(Clone)/Garage/ItemDescription/NameLabel"));
		Play.Run ("click GaragePopup(Clone)/Garage/BuildButton");
		// No credits were given, so building opens the store. Closing the store returns to the
		// same garage item.
		Assert.True (Popup ("InAppPopup"));
		Play.Run ("click InAppPopup(Clone)/Popup/CloseButton");
		Assert.Equal ("Booster 4", Text ("GaragePopup(Clone)/Garage/ItemDescription/NameLabel"));
	}

	[Fact]
	public void ANewNightmareIsPickedWhenTheDayChangesAndKeptUntilTheNext ()
	{
		EnterMenu (() => {
			Stars (1, 2);
			SeeEveryReachableItem ();
			// A last reset one day ago makes the menu pick a new nightmare among the two starred
			// levels.
			Player.LastNightmareReset = DateTime.UtcNow.AddDays (-1);
		});
		int level = Player.CurrentNightmareLevelId;
		Assert.InRange (level, 1, 2);
		Assert.True (Popup ("NewNightmareInfoPopup"));
		Play.Run ("click NewNightmareInfoPopup(Clone)/Popup/CloseButton");
		Play.Run ("frames 1");
		Assert.True (Shown (Levels + "Cloud" + level + "/Nightmare"));
		// 3 - level is the other starred level; for example, a nightmare on level 1 means Cloud2
		// shows no marker.
		Assert.False (Shown (Levels + "Cloud" + (3 - level) + "/Nightmare"));

		EnterMenu (keepData: true);
		Assert.Equal (level, Player.CurrentNightmareLevelId);
		Assert.False (Popup ("NewNightmareInfoPopup"));
		Assert.True (Shown (Levels + "Cloud" + level + "/Nightmare"));
	}

	[Fact]
	public void NoNightmareBeforeTheResetHourOrWithoutEnoughLevels ()
	{
		EnterMenu (() => {
			Stars (1, 2);
			Player.LastNightmareReset = DateTime.UtcNow;
		});
		// A reset this same day picks no nightmare (id 0). With only level 1 starred, there is
		// none either.
		Assert.Equal (0, Player.CurrentNightmareLevelId);
		EnterMenu (() => Stars (1));
		Assert.Equal (0, Player.CurrentNightmareLevelId);
		Assert.False (Popup ("NewNightmareInfoPopup"));
	}

	[Fact]
	public void HomeShowsAnInterstitialOnlyWhenTheMediaRulesAllowIt ()
	{
		EnterMenu (() => LevelsPlayed (2));
		MoPubManager ads = (MoPubManager)ServiceLocator.Instance.MoPub;
		ads.AdAvailable = true;
		ReloadMenu ();
		// With 2 levels played, no interstitial shows even though an ad is available. After three
		// more levels, one shows, and a paying user gets none.
		Assert.Equal (0, ads.InterstitialsShown);
		LevelsPlayed (3);
		ReloadMenu ();
		Assert.Equal (1, ads.InterstitialsShown);
		Player.IsPayingUser = true;
		LevelsPlayed (3);
		ReloadMenu ();
		Assert.Equal (1, ads.InterstitialsShown);
	}

	[Fact]
	public void MenuIntroShowsItsTextThenFadesIntoTheMenu ()
	{
		Open ();
		Application.LoadLevel ("FTUMenuScene");
		Play.Run ("frames 1");
		Assert.Equal ("Spacedog has had a bad dream!", Text ("MenuRoot/Intro/Text"));
		// After 180 frames the intro text has changed. It is still in the intro scene 200 frames
		// later, and it reaches the menu within 30 more frames.
		Play.Run ("frames 180");
		Assert.StartsWith ("Wait for his next nap", Text ("MenuRoot/Intro/Text"));
		Play.Run ("frames 200");
		Assert.Equal ("FTUMenuScene", Engine.CurrentScene);
		Play.Run ("frames 30");
		Assert.Equal ("MenuScene", Engine.CurrentScene);
	}
}
