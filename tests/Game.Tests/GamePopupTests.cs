using System;
using Boomlagoon.JSON;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

public class GamePopupTests
{
	const string Popups = "GameScene/PopupContainer/";
	const string Continue = Popups + "ContinueMiniPopup(Clone)/Popup/";
	const string EndGame = Popups + "PopupEndGame(Clone)/Popup/";
	const string Reward = Popups + "RewardPopup(Clone)/Popup/";

	static PlayerData Data { get { return Global.GetOrCreate<PlayerData> ("playerData"); } }

	static GameView Game { get { return GameObject.Find ("GameController").GetComponent<GameView> (); } }

	static T Get<T> ()
	{
		return ((MVCSContext)Context.firstContext).injectionBinder.GetInstance<T> ();
	}

	static JSONArray Setting (string name, int value)
	{
		return JSONArray.Parse ("[{\"name\":\"" + name + "\",\"value\":\"" + value + "\"}]");
	}

	static PlayerController Dog { get { return GameObject.Find ("GameScene/Player").GetComponent<PlayerController> (); } }

	// The menu's hand-over (LevelData in Global, then LoadLevel) and a swipe across the launcher.
	static void StartLevel (bool nightmare = false)
	{
		LevelData level = Global.GetOrCreate<LevelData> ("levelData");
		level.LevelConfig = Get<ILevelList> () [0];
		level.HasNightmare = nightmare;
		Application.LoadLevel ("GameScene");
		Play.Run ("frames 32");
		Play.Run ("touch 100 216");
		Play.Run ("touch 500 216");
		Play.Run ("release");
	}

	// With the base cockpit, glider and booster, taps each time the falling dog drops low, so it passes the checkpoint and wins its challenge.
	static void WinLevel ()
	{
		Data.Equipment [ItemType.Cockpit] = 1;
		Data.Equipment [ItemType.Booster] = 4;
		Data.Equipment [ItemType.Glider] = 7;
		StartLevel ();
		for (int i = 0; i < 5000 && !Dog.IsStopped; i++) {
			if (Dog.IsLaunched && Dog.Velocity.y < 0 && Dog.Position.y < 11) {
				Play.Run ("touch 640 360");
				Play.Run ("release");
			}
			Play.Run ("frames 1");
		}
	}

	static void UntilOver ()
	{
		for (int i = 0; i < 3000 && Game.State != GameState.OVER; i++)
			Engine.Frame ();
		Play.Run ("frames 150");
	}

	static bool Shown (string path)
	{
		return GameObject.Find (path) != null;
	}

	static string Text (string path)
	{
		return GameObject.Find (path).GetComponent<UILabel> ().text;
	}

	static void Begin (int bones = 0)
	{
		Play.Start ();
		Play.Run ("frames 4");
		Data.HardCredit = bones;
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
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (x, Dog.Position.x);
		Play.Run ("click " + pause + "Music/SwitchMusic");
		Assert.Equal ("Off", Text (pause + "Music/SwitchMusic/State"));
		Assert.Equal ("On", Text (pause + "SoundEffect/SwitchSoundEffect/State"));

		Play.Run ("click " + pause + "PlayButton");
		Assert.Equal (1, Time.timeScale);
		Assert.False (Shown (Popups + "PausePopup(Clone)"));
		Play.Run ("frames 10");
		Assert.NotEqual (x, Dog.Position.x);

		Play.Run ("click GameScene/HUD/PauseButton");
		Assert.Equal ("Off", Text (pause + "Music/SwitchMusic/State"));
		Assert.False (Data.IsPlayingMusic);
		Play.Run ("click " + pause + "ReplayButton");
		Assert.Equal (GameState.LAUNCH, Game.State);
		Assert.False (Shown (Popups + "PausePopup(Clone)"));

		Play.Run ("click GameScene/HUD/PauseButton");
		Play.Run ("click " + pause + "HomeButton");
		Play.Run ("frames 2");
		Assert.Equal ("MenuScene", Engine.CurrentScene);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void OutOfEnergy_ContinueWithBones_ChargesTheCostThePopupShows ()
	{
		Begin (10);
		Get<IBalancingData> ().Fill (Setting ("ContinueHardCreditCost", 7));
		StartLevel ();
		UntilOver ();
		Assert.Equal ("x7", Text (Continue + "BoneCount"));

		Play.Run ("click " + Continue + "ContinueButton");
		Assert.Equal (3, Data.HardCredit);
		Assert.False (Shown (Popups + "ContinueMiniPopup(Clone)"));
		Assert.Equal (GameState.GAME, Game.State);
		Assert.Equal (1f, GameObject.Find ("GameScene/Player").GetComponent<GaugeController> ().Percentage);
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void Decline_OffersTheVideoOnlyWhenOneIsAvailable_AndTheVideoRevivesForFree (bool available)
	{
		Begin (30);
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
			Assert.Equal (30, Data.HardCredit);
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
		if (result == GameResult.RECORD_WIN || result == GameResult.RECORD_LOSE) {
			foreach (ChallengeType type in new[] { ChallengeType.DISTANCE, ChallengeType.COLLECT, ChallengeType.CHECKPOINT })
				Data.SetLevelStar (1, type, true);
			Data.SetLevelRecord (1, result == GameResult.RECORD_WIN ? 1 : 1000);
		}
		if (result == GameResult.NIGHTMARE_WIN)
			Get<INightmareData> ().Fill (Setting ("Duration", 1));
		if (result == GameResult.NORMAL_WIN)
			WinLevel ();
		else
			StartLevel (result == GameResult.NIGHTMARE_WIN);
		UntilOver ();
		if (!Shown (EndGame + container))
			Play.Run ("click " + Continue + "CloseButton");

		Assert.Equal (result, Game.Result);
		if (container.StartsWith ("Record"))
			Assert.Equal (Math.Max (Data.GetLevelRecord (1), Get<ILevelList> () [0].Distance) + " M", Text (EndGame + container + "/Distance"));
		if (result == GameResult.RECORD_WIN)
			Assert.Equal ("+20", Text (EndGame + "RecordWin/Reward/ValueReward"));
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
		Assert.Equal (1, Data.GetLevelStars (1));
		Assert.True (Shown (EndGame + "ContenerThreeStars/Star1"));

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
		Play.Run ("touch 640 360");
		Play.Run ("release");
		Play.Run ("frames 240");
	}

	static void OnlySegment (string segment)
	{
		foreach (string name in new[] { "WheelItemPercentage", "WheelSmallSoftCreditPercentage", "WheelMediumSoftCreditPercentage",
			"WheelHighSoftCreditPercentage", "WheelSmallHardCreditPercentage", "WheelHighHardCreditPercentage" })
			Get<IBalancingData> ().Fill (Setting (name, name == segment ? 100 : 0));
	}

	static int Owned ()
	{
		return new System.Collections.Generic.List<PurchasedItem> (Data.PurchasedItems).Count;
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
		int soft = Data.SoftCredit, hard = Data.HardCredit, owned = Owned ();
		Spin ();
		Assert.False (Shown (Popups + "WheelPopup(Clone)"));
		string won = Text (Reward + "Value");
		Assert.True (won == "+" + (Data.SoftCredit - soft) + " Coins" && Data.SoftCredit > soft
			|| won == "+" + (Data.HardCredit - hard) + " Bones" && Data.HardCredit > hard
			|| Owned () == owned + 1, won);

		hard = Data.HardCredit;
		Play.Run ("click " + Reward + "SpinButton");
		Assert.Equal (hard - 5, Data.HardCredit);
		Assert.False (Shown (Popups + "RewardPopup(Clone)"));
		Spin ();
		int posted = FB.Posted.Count;
		Play.Run ("click " + Reward + leave);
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
		int soft = Data.SoftCredit;
		Spin ();

		if (won != null) {
			Assert.Equal (won, Text (Reward + "Value"));
			Assert.Equal (won == "+10 Bones" ? 10 : 0, Data.HardCredit);
			Assert.Equal (won == "+50 Coins" ? soft + 50 : soft, Data.SoftCredit);
			return;
		}
		PurchasedItem item = Assert.Single (Data.PurchasedItems);
		Assert.Equal (Branono.ServiceLocator.Instance.Localization.Get (Get<IItemList> ().GetItemById (item.Id).Key), Text (Reward + "Value"));
	}

	[Fact]
	public void Reward_SpinAgainShortOfBones_OpensTheStore ()
	{
		Begin (4);
		OnlySegment ("WheelMediumSoftCreditPercentage");
		Win ();
		Spin ();
		Play.Run ("click " + Reward + "SpinButton");
		Assert.Equal (4, Data.HardCredit);
		Assert.False (Shown (Popups + "RewardPopup(Clone)"));
		Assert.False (Shown (Popups + "WheelPopup(Clone)"));
		Assert.True (Shown (Popups + "InAppPopup(Clone)"));
	}
}
