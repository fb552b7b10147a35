/*
 * Checks the player model rules for wallet bounds, item purchases and build timers, stars, best
 * distances, gate unlocks and the JSON save round trip. Each test starts from a new PlayerData
 * taken from the harness. The last test loads the shipped level and item data under a German
 * culture. It checks that they parse the same with or without a trailing newline.
 */
using System.Globalization;
using System.Linq;
using Boomlagoon.JSON;
using Branono;
using UnityEngine;
using Xunit;

public class ModelTests
{
	/// <summary>
	/// Play.Start clears the Global store before this read, so each test gets a fresh player rather
	/// than one left by an earlier test.
	/// </summary>
	static PlayerData NewPlayer ()
	{
		Play.Start ();
		return Play.Player;
	}

	[Fact]
	public void WalletRefusesToGoBelowZero ()
	{
		PlayerData player = NewPlayer ();
		int changes = 0;
		// One counter for both currencies, so the final count covers every change event either
		// wallet raises.
		player.OnSoftCreditChanged += () => changes++;
		player.OnHardCreditChanged += () => changes++;
		Assert.True (player.UpdateSoftCredit (50));
		// A debit of 80 against a balance of 50 would go below zero, so it is refused and the
		// balance stays 50.
		Assert.False (player.UpdateSoftCredit (-80));
		Assert.True (player.UpdateHardCredit (5));
		Assert.False (player.UpdateHardCredit (-6));
		Assert.Equal (50, player.SoftCredit);
		Assert.Equal (5, player.HardCredit);
		// Two rather than four: only the two accepted updates raise an event, and the refused
		// debits raise none.
		Assert.Equal (2, changes);
	}

	[Fact]
	public void BuyingAnItemPaysOnceAndStartsItsBuild ()
	{
		PlayerData player = NewPlayer ();
		Item item = new ItemList ().GetItemById (2);
		// Funds the exact price plus 10, so exactly 10 must be left after one purchase.
		player.UpdateSoftCredit (item.SoftCredits + 10);
		// A 400 debit for item 3 is expected to fail and to leave the wallet untouched, which the
		// final balance of 10 confirms.
		Assert.False (player.BuyItem (3, -400, 0));
		Assert.True (player.BuyItem (item.Id, -item.SoftCredits, -item.HardCredits));
		// The same id cannot be bought twice, even at no cost.
		Assert.False (player.BuyItem (item.Id, 0, 0));
		Assert.Equal (10, player.SoftCredit);
		// A fresh purchase gets a time other than the epoch, meaning its build is still running.
		Assert.NotEqual (DateUtils.GetUnixEpoch (), player.PurchasedItems.Single ().Time);
	}

	[Fact]
	public void ValidatingOrAcceleratingEndsABuildOnce ()
	{
		PlayerData player = NewPlayer ();
		player.BuyItem (2, 0, 0);
		player.BuyItem (5, 0, 0);
		player.UpdateHardCredit (10);
		Assert.True (player.ValidateItem (2));
		Assert.False (player.ValidateItem (2));
		// Debiting 11 from 10 hard credits is refused; the exact 10 succeeds and leaves 0.
		Assert.False (player.AccelerateItem (5, 0, -11));
		Assert.True (player.AccelerateItem (5, 0, -10));
		// Once accelerated the build is over, so a second call fails.
		Assert.False (player.AccelerateItem (5, 0, 0));
		Assert.Equal (0, player.HardCredit);
		// Both finished builds, one validated and one accelerated, read back the epoch as their
		// time.
		Assert.All (player.PurchasedItems, i => Assert.Equal (DateUtils.GetUnixEpoch (), i.Time));
	}

	[Fact]
	public void StarsCountOncePerChallengeAndLevel ()
	{
		PlayerData player = NewPlayer ();
		int changes = 0;
		player.OnStarsChanged += () => changes++;
		// With the last argument false the star is only pending: it shows in the pending count but
		// not in Stars.
		Assert.True (player.SetLevelStar (1, ChallengeType.DISTANCE, false));
		Assert.Equal (1, player.GetLevelStarsPending (1));
		Assert.Equal (0, player.Stars);
		// The same star confirmed moves from pending to counted; confirming it again returns
		// false.
		Assert.True (player.SetLevelStar (1, ChallengeType.DISTANCE, true));
		Assert.False (player.SetLevelStar (1, ChallengeType.DISTANCE, true));
		Assert.True (player.SetLevelStar (2, ChallengeType.DISTANCE, true));
		Assert.Equal (0, player.GetLevelStarsPending (1));
		Assert.Equal (1, player.GetLevelStars (1));
		Assert.Equal (2, player.Stars);
		// Three calls succeed but only two events fire, one per star added to Stars; the pending
		// star fires none.
		Assert.Equal (2, changes);
	}

	[Fact]
	public void RecordKeepsTheBestDistancePerLevel ()
	{
		PlayerData player = NewPlayer ();
		Assert.True (player.SetLevelRecord (1, 100));
		// A lower distance is rejected and 100 stays; a level never played reads 0.
		Assert.False (player.SetLevelRecord (1, 80));
		Assert.Equal (100, player.GetLevelRecord (1));
		Assert.Equal (0, player.GetLevelRecord (2));
	}

	[Fact]
	public void GateOpensWithEnoughDistinctFriends ()
	{
		PlayerData player = NewPlayer ();
		// Gate 0 is open before any unlock is added.
		Assert.True (player.IsGateUnlocked (0));
		player.AddGateUnlock ("10000001");
		// The repeated id counts once, so after three calls only two distinct ids are held and the
		// call asking for 3 fails.
		player.AddGateUnlock ("10000001");
		player.AddGateUnlock ("10000003");
		Assert.False (player.UnlockGate (4, 3));
		player.AddGateUnlock ("10000004");
		Assert.True (player.UnlockGate (4, 3));
		Assert.True (player.IsGateUnlocked (4));
	}

	[Fact]
	public void SavedPlayerComesBackFromItsJson ()
	{
		PlayerData player = NewPlayer ();
		Assert.Equal (FTUState.NoFTU, player.CurrentStateFTU);
		Assert.True (player.IsPlayingMusic);
		player.UpdateSoftCredit (120);
		player.SetLevelStar (1, ChallengeType.COLLECT, true);
		player.SetLevelRecord (1, 90);
		player.BuyItem (2, 0, 0);
		player.Equipment [ItemType.Cockpit] = 2;
		player.BuyGate (4, 0, 0);
		player.AddGateUnlock ("10000001");
		player.CurrentStateFTU = FTUState.END;
		player.IsPlayingMusic = false;
		// Snapshot of the full state, compared later with a second serialisation.
		string saved = player.ToJson ().ToString ();

		// Null is expected to reset the player to new-player values, so the checks that follow can
		// only pass if the data comes from the JSON.
		player.FromJson (null);
		Assert.Equal (0, player.SoftCredit);
		Assert.Equal (0, player.Stars);
		Assert.Empty (player.PurchasedItems);
		Assert.False (player.IsGateUnlocked (4));

		player.FromJson (JSONObject.Parse (saved));
		Assert.Equal (120, player.SoftCredit);
		Assert.True (player.HasSuccessChallenge (1, ChallengeType.COLLECT));
		Assert.Equal (1, player.Stars);
		Assert.Equal (90, player.GetLevelRecord (1));
		Assert.NotEqual (DateUtils.GetUnixEpoch (), player.PurchasedItems.Single (i => i.Id == 2).Time);
		Assert.Equal (2, player.Equipment [ItemType.Cockpit]);
		Assert.True (player.IsGateUnlocked (4));
		Assert.Equal ("10000001", player.GateUnlockIds.Single ());
		Assert.Equal (FTUState.END, player.CurrentStateFTU);
		Assert.False (player.IsPlayingMusic);
		// Serialising the restored player gives the same text, so the round trip loses nothing.
		Assert.Equal (saved, player.ToJson ().ToString ());
	}

	[Fact]
	public void ShippedLevelAndItemFilesParse ()
	{
		// German formatting uses a comma as the decimal separator, so any parsing that followed
		// the current culture would misread 0.2 and 0.5. The finally block restores the culture
		// for other tests.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo ("de-DE");
		try {
			ShippedFilesParse ();
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	static void ShippedFilesParse ()
	{
		// Open runs startup frames so the balancing data is in the injector before it is read.
		Play.Open ();
		Assert.Equal (0.2f, Play.Main.injectionBinder.GetInstance<IBalancingData> ().GateReducePrice);
		LevelList levels = new LevelList ();
		Assert.Equal (6, levels.Count);
		Assert.Equal (4, levels.GetLevelDataById (5).IdGate);
		foreach (LevelConfig level in levels) {
			LevelFile file = new LevelFile ();
			file.Parse (Resources.Load<TextAsset> ("GameDatas/Levels/" + level.Name).text);
			Assert.Equal ("Launcher", file [0].Name);
			LevelFile ended = new LevelFile ();
			// A trailing newline must not add an empty entry.
			ended.Parse (Resources.Load<TextAsset> ("GameDatas/Levels/" + level.Name).text + "\n");
			Assert.Equal (file.Count, ended.Count);
		}
		// A second LevelList still counts 6, so building lists does not pile up entries.
		Assert.Equal (6, new LevelList ().Count);

		ItemList items = new ItemList ();
		Assert.Equal (16, items.Count);
		Assert.Equal (2, items.GetItemById (1).Upgrade);
		// The first item of each type is free.
		foreach (ItemType type in System.Enum.GetValues (typeof (ItemType)))
			Assert.Equal (0, items.GetFirstItemByType (type).SoftCredits);
		Assert.Equal (16, new ItemList ().Count);
		Assert.Equal (0.5f, items.GetItemById (1).Vector1.y);
		// Parsing again into the same list with a trailing newline keeps 16 entries, neither
		// adding a blank one nor doubling the list.
		items.Parse (Resources.Load<TextAsset> (ItemList.ASSET_PATH).text + "\n");
		Assert.Equal (16, items.Count);
	}
}
