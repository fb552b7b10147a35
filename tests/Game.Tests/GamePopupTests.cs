/*
 * Plays levels in the game scene to check the pause popup, the continue and video-revival popups
 * that appear when energy runs out, the end-game popup for each result, and the reward wheel. Each
 * test calls Begin first to open the game with a given number of bones. Game data is set by
 * resolving models from the injection binder with Get and filling them with one-entry JSON from
 * Setting before the level starts. StartLevel, WinLevel, Win and Spin chain into one another, so
 * later helpers assume the flow the earlier ones leave.
 */
using System;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;
using static Play;

public class GamePopupTests
{
	const string Popups = "GameScene/PopupContainer/";
	const string Continue = Popups + "ContinueMiniPopup(Clone)/Popup/";
	const string EndGame = Popups + "PopupEndGame(Clone)/Popup/";
	const string Reward = Popups + "RewardPopup(Clone)/Popup/";

	/// <summary>
	/// Resolves from the game's injection binder, so a model filled here is the one the game reads
	/// only when that type is bound to a value or singleton; an unbound type throws.
	/// </summary>
	static T Get<T> ()
	{
		return Main.injectionBinder.GetInstance<T> ();
	}

	/// <summary>
	/// Builds a one-entry array with the value written as a quoted string;
	/// Setting("ContinueHardCreditCost", 7) gives [{"name":"ContinueHardCreditCost","value":"7"}].
	/// </summary>
	static JSONArray Setting (string name, int value)
	{
		return JSONArray.Parse ("[{\"name\":\"" + name + "\",\"value\":\"" + value + "\"}]");
	}

	static void StartLevel (bool nightmare = false)
	{
		Level (0, nightmare);
		Launch ();
	}

	// With the base cockpit, glider and booster, the dog passes the checkpoint and wins its challenge.
	static void WinLevel ()
	{
		Equip ();
		StartLevel ();
		Fly (11);
	}

	static void Begin (int bones = 0)
	{
		Open ();
		Player.HardCredit = bones;
	}

	[Fact]
	public void Pause_StopsTheGame_ResumesRestartsOrGoesHome_AndKeepsTheSoundToggles ()
	{
		Begin ();
		StartLevel ();
		Play.Run ("frames 10");
		Play.Run ("click GameScene/HUD/PauseButton");
		const string pause = Popups + "PausePopup(Clone)/Popup/";
		float x = Dog.Position.x;
		Play.Run ("frames 30");
		// With the game paused, time scale stays 0 and the dog's x does not move over 30 frames.
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (x, Dog.Position.x);
		Play.Run ("click " + pause + "Music/SwitchMusic");
		Assert.Equal ("Off", Text (pause + "Music/SwitchMusic/State"));
		// Only music was toggled, so the sound-effect switch still reads On.
		Assert.Equal ("On", Text (pause + "SoundEffect/SwitchSoundEffect/State"));

		Play.Run ("click " + pause + "PlayButton");
		Assert.Equal (1, Time.timeScale);
		Assert.False (Shown (Popups + "PausePopup(Clone)"));
		Play.Run ("frames 10");
		Assert.NotEqual (x, Dog.Position.x);

		Play.Run ("click GameScene/HUD/PauseButton");
		// The music setting survives resuming and reopening the pause popup, and the player's
		// music flag follows it.
		Assert.Equal ("Off", Text (pause + "Music/SwitchMusic/State"));
		Assert.False (Player.IsPlayingMusic);
		Play.Run ("click " + pause + "ReplayButton");
		Assert.Equal (GameState.LAUNCH, Game.State);
		Assert.False (Shown (Popups + "PausePopup(Clone)"));

		Play.Run ("click GameScene/HUD/PauseButton");
		Play.Run ("click " + pause + "HomeButton");
		Play.Run ("frames 2");
		Assert.Equal ("MenuScene", Engine.CurrentScene);
		// Going home from the pause popup restores time scale 1 even though it was left at 0 while
		// paused.
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void Pause_TheSoundToggleLeavesTheStoppedNightmareSilent ()
	{
		Begin ();
		// A Duration of 1 keeps the nightmare short, and the scene is loaded directly so that the
		// SoundManager's clip can be set after its first frame and before the 31 frames that
		// follow.
		Get<INightmareData> ().Fill (Setting ("Duration", 1));
		LevelData level = Global.GetOrCreate<LevelData> ("levelData");
		level.LevelConfig = Get<ILevelList> () [0];
		level.HasNightmare = true;
		Application.LoadLevel ("GameScene");
		Play.Run ("frames 1");
		GameObject sound = GameObject.Find ("GameScene/Sound");
		sound.GetComponent<SoundManager> ().nightmare = new AudioClip ();
		Play.Run ("frames 31");
		// The nightmare clip is expected on the third AudioSource of the Sound object.
		AudioSource nightmare = sound.GetComponents<AudioSource> () [2];
		Launch ();
		const string pause = Popups + "PausePopup(Clone)/Popup/";
		// The first pass runs while the nightmare plays and checks that toggling sound effects off
		// and on and then resuming keeps it playing. The second pass, 70 frames later, expects it
		// stopped and checks that the same toggles do not restart it.
		for (int i = 0; i < 2; i++) {
			Assert.Equal (i == 0, nightmare.isPlaying);
			Play.Run ("click GameScene/HUD/PauseButton");
			Play.Run ("click " + pause + "SoundEffect/SwitchSoundEffect");
			Play.Run ("click " + pause + "SoundEffect/SwitchSoundEffect");
			Assert.Equal ("On", Text (pause + "SoundEffect/SwitchSoundEffect/State"));
			Play.Run ("click " + pause + "PlayButton");
			Assert.Equal (i == 0, nightmare.isPlaying);
			Play.Run ("frames 70");
		}
	}

	[Fact]
	public void OutOfEnergy_ContinueWithBones_ChargesTheCostThePopupShows ()
	{
		Begin (10);
		Get<IBalancingData> ().Fill (Setting ("ContinueHardCreditCost", 7));
		StartLevel ();
		UntilOver ();
		// The popup shows the cost that was filled in, and continuing takes it from the bones: 10
		// - 7 = 3.
		Assert.Equal ("x7", Text (Continue + "BoneCount"));

		Play.Run ("click " + Continue + "ContinueButton");
		Assert.Equal (3, Player.HardCredit);
		Assert.False (Shown (Popups + "ContinueMiniPopup(Clone)"));
		Assert.Equal (GameState.GAME, Game.State);
		// Continuing refills the energy gauge to 1.
		Assert.Equal (1f, Dog.GetComponent<GaugeController> ().Percentage);
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void Decline_OffersTheVideoOnlyWhenOneIsAvailable_AndTheVideoRevivesForFree (bool available)
	{
		Begin (30);
		// VideoAvailable is static, so the finally block resets it and later tests do not see this
		// value.
		AdColony.VideoAvailable = available;
		try {
			Get<IMediaModel> ().DidPlayLevel (1);
			StartLevel ();
			UntilOver ();
			Play.Run ("click " + Continue + "CloseButton");
			Assert.Equal (available, Shown (Popups + "VideoRevivalMiniPopup(Clone)"));
			Assert.Equal (!available, Shown (EndGame + "Lose"));
			if (!available)
				return;

			int shown = AdColony.Shown.Count;
			Play.Run ("click " + Popups + "VideoRevivalMiniPopup(Clone)/Popup/WatchButton");
			Assert.Equal (shown + 1, AdColony.Shown.Count);
			Assert.False (Shown (Popups + "VideoRevivalMiniPopup(Clone)"));
			Assert.Equal (GameState.GAME, Game.State);
			// The video revives without touching the 30 bones.
			Assert.Equal (30, Player.HardCredit);
		} finally {
			AdColony.VideoAvailable = false;
		}
	}

	[Theory]
	[InlineData (GameResult.NORMAL_WIN, "Win")]
	[InlineData (GameResult.NORMAL_LOSE, "Lose")]
	[InlineData (GameResult.RECORD_WIN, "RecordWin")]
	[InlineData (GameResult.RECORD_LOSE, "RecordLose")]
	[InlineData (GameResult.NIGHTMARE_WIN, "Nightmare")]
	public void EndOfGame_ThePopupIsGivenTheResult (GameResult result, string container)
	{
		Begin ();
		// Record results need all three stars on level 1 and a stored record: 1 is a record the
		// run can beat and 1000 one it falls short of, matching the outcome each case expects.
		if (result == GameResult.RECORD_WIN || result == GameResult.RECORD_LOSE) {
			foreach (ChallengeType type in new[] { ChallengeType.DISTANCE, ChallengeType.COLLECT, ChallengeType.CHECKPOINT })
				Player.SetLevelStar (1, type, true);
			Player.SetLevelRecord (1, result == GameResult.RECORD_WIN ? 1 : 1000);
		}
		if (result == GameResult.NIGHTMARE_WIN)
			Get<INightmareData> ().Fill (Setting ("Duration", 1));
		if (result == GameResult.NORMAL_WIN)
			WinLevel ();
		else
			StartLevel (result == GameResult.NIGHTMARE_WIN);
		UntilOver ();
		// When the expected container is not shown yet, the continue popup came first; closing it
		// declines and brings up the end-game popup.
		if (!Shown (EndGame + container))
			Play.Run ("click " + Continue + "CloseButton");

		Assert.Equal (result, Game.Result);
		if (container.StartsWith ("Record"))
			Assert.Equal (Math.Max (Player.GetLevelRecord (1), Get<ILevelList> () [0].Distance) + " M", Text (EndGame + container + "/Distance"));
		if (result == GameResult.RECORD_WIN)
			Assert.Equal ("+20", Text (EndGame + "RecordWin/Reward/ValueReward"));
		// Exactly one result container is shown: the expected one.
		foreach (string other in new[] { "Win", "Lose", "RecordWin", "RecordLose", "Nightmare" })
			Assert.Equal (other == container, Shown (EndGame + other));
	}

	[Fact]
	public void EndOfGame_AfterAWin_ShowsTheChallengesAndStars_AndSharesOnFacebook ()
	{
		Begin ();
		Play.Run ("click LoadingScene/ButtonGroup/ConnectButton");
		WinLevel ();
		UntilOver ();
		Play.Run ("frames 120");
		LevelConfig level = Get<ILevelList> () [0];
		Assert.Equal ("Reach " + level.Distance + " m", Text (EndGame + "Win/Challenge1"));
		Assert.Equal ("Gather " + level.Collectibles + " birds", Text (EndGame + "Win/Challenge2"));
		Assert.Equal ("Pass through all the checkpoints", Text (EndGame + "Win/Challenge3"));
		Assert.Equal ("hvbih-03", GameObject.Find (EndGame + "Win/State3").GetComponent<UISprite> ().spriteName);
		Assert.Equal ("25", Text (EndGame + "Win/State3/Reward/Child0"));
		Assert.Equal (1, Player.GetLevelStars (1));
		Assert.True (Shown (EndGame + "ContenerThreeStars/Star1"));

		// Sharing adds one Facebook post and moves the game to the wheel.
		int posted = FB.Posted.Count;
		Play.Run ("click " + EndGame + "Win/Share");
		Assert.Equal (posted + 1, FB.Posted.Count);
		Assert.Equal (GameState.WHEEL, Game.State);
	}

	[Theory]
	[InlineData ("ReplayButton", "GameScene")]
	[InlineData ("HomeButton", "MenuScene")]
	public void EndOfGame_ReplaysOrGoesHome (string button, string scene)
	{
		Begin ();
		StartLevel ();
		UntilOver ();
		Play.Run ("click " + Continue + "CloseButton");
		Play.Run ("click " + EndGame + "Lose/" + button);
		Play.Run ("frames 90");
		Assert.Equal (scene, Engine.CurrentScene);
		Assert.False (Shown (EndGame));
	}

	static void Win ()
	{
		WinLevel ();
		UntilOver ();
		Play.Run ("click " + EndGame + "Win/PlayButton");
	}

	static void Spin ()
	{
		// A touch and release at 640,360 starts the wheel, and 240 frames let it stop and show the
		// reward.
		Play.Run ("touch 640 360");
		Play.Run ("release");
		Play.Run ("frames 240");
	}

	/// <summary>
	/// Gives the named segment 100 and every other segment 0, so each spin lands on that segment.
	/// </summary>
	static void OnlySegment (string segment)
	{
		foreach (string name in new[] { "WheelItemPercentage", "WheelSmallSoftCreditPercentage", "WheelMediumSoftCreditPercentage",
			"WheelHighSoftCreditPercentage", "WheelSmallHardCreditPercentage", "WheelHighHardCreditPercentage" })
			Get<IBalancingData> ().Fill (Setting (name, name == segment ? 100 : 0));
	}

	static int Owned ()
	{
		// Counts purchased items by copying them into a list.
		return new System.Collections.Generic.List<PurchasedItem> (Player.PurchasedItems).Count;
	}

	[Theory]
	[InlineData ("HomeButton")]
	[InlineData ("CloseButton")]
	[InlineData ("ShareButton")]
	public void Wheel_AfterAWin_GivesItsReward_ThenSpinsAgainOrGoesHome (string leave)
	{
		Begin (5);
		Play.Run ("click LoadingScene/ButtonGroup/ConnectButton");
		Win ();
		int soft = Player.SoftCredit, hard = Player.HardCredit, owned = Owned ();
		Spin ();
		Assert.False (Shown (Popups + "WheelPopup(Clone)"));
		string won = Text (Reward + "Value");
		// The reward may be coins, bones or an item, so the label is checked against whichever
		// balance actually rose, or against one new owned item. The label is also the message if
		// the assert fails.
		Assert.True (won == "+" + (Player.SoftCredit - soft) + " Coins" && Player.SoftCredit > soft
			|| won == "+" + (Player.HardCredit - hard) + " Bones" && Player.HardCredit > hard
			|| Owned () == owned + 1, won);

		hard = Player.HardCredit;
		Play.Run ("click " + Reward + "SpinButton");
		// Spinning again from the reward popup costs 5 bones.
		Assert.Equal (hard - 5, Player.HardCredit);
		Assert.False (Shown (Popups + "RewardPopup(Clone)"));
		Spin ();
		int posted = FB.Posted.Count;
		Play.Run ("click " + Reward + leave);
		// Only the share button posts to Facebook; all three ways out lead back to the menu.
		Assert.Equal (leave == "ShareButton" ? posted + 1 : posted, FB.Posted.Count);
		Play.Run ("frames 90");
		Assert.Equal ("MenuScene", Engine.CurrentScene);
	}

	[Theory]
	[InlineData ("WheelHighHardCreditPercentage", "+10 Bones")]
	[InlineData ("WheelMediumSoftCreditPercentage", "+50 Coins")]
	[InlineData ("WheelItemPercentage", null)]
	public void Wheel_PicksByItsPercentages (string segment, string won)
	{
		Begin ();
		OnlySegment (segment);
		Win ();
		int soft = Player.SoftCredit;
		Spin ();

		if (won != null) {
			Assert.Equal (won, Text (Reward + "Value"));
			// Begin() starts with 0 bones, so a +10 Bones win leaves exactly 10, and coins change
			// only for the coin segment.
			Assert.Equal (won == "+10 Bones" ? 10 : 0, Player.HardCredit);
			Assert.Equal (won == "+50 Coins" ? soft + 50 : soft, Player.SoftCredit);
			return;
		}
		// The item segment gives exactly one purchased item, and the reward label is that item's
		// localized name.
		PurchasedItem item = Assert.Single (Player.PurchasedItems);
		Assert.Equal (Branono.ServiceLocator.Instance.Localization.Get (Get<IItemList> ().GetItemById (item.Id).Key), Text (Reward + "Value"));
	}

	[Fact]
	public void Reward_SpinAgainShortOfBones_OpensTheStore ()
	{
		Begin (4);
		// The medium coin segment is forced so the win adds no bones. With 4 bones, one short of
		// the 5 a spin costs, the spin is refused, the bones stay at 4 and the store popup opens
		// in place of the wheel.
		OnlySegment ("WheelMediumSoftCreditPercentage");
		Win ();
		Spin ();
		Play.Run ("click " + Reward + "SpinButton");
		Assert.Equal (4, Player.HardCredit);
		Assert.False (Shown (Popups + "RewardPopup(Clone)"));
		Assert.False (Shown (Popups + "WheelPopup(Clone)"));
		Assert.True (Shown (Popups + "InAppPopup(Clone)"));
	}
}
