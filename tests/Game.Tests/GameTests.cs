using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

public class GameTests
{
	const string Hud = "GameScene/HUD/HUDGame/";

	static MVCSContext Main { get { return (MVCSContext)Context.firstContext; } }

	static PlayerData Data { get { return Global.GetOrCreate<PlayerData> ("playerData"); } }

	static PlayerController Dog { get { return GameObject.Find ("GameScene/Player").GetComponent<PlayerController> (); } }

	static GaugeController Gauge { get { return GameObject.Find ("GameScene/Player").GetComponent<GaugeController> (); } }

	static GameView Game { get { return GameObject.Find ("GameScene/GameController").GetComponent<GameView> (); } }

	static string Animation { get { return Dog.GetComponent<DBSprite> ().Animation; } }

	static string Label (string path)
	{
		return GameObject.Find (Hud + path).GetComponent<UILabel> ().text;
	}

	static GameObject Element (string name)
	{
		return Engine.Objects.SelectMany (o => o.GetComponentsInChildren<Transform> ()).Select (t => t.gameObject).FirstOrDefault (g => g.name == name + "(Clone)" && g.activeInHierarchy);
	}

	static void Open ()
	{
		Play.Start ();
		Play.Run ("frames 4");
	}

	static void Equip ()
	{
		Data.Equipment [ItemType.Cockpit] = 1;
		Data.Equipment [ItemType.Booster] = 4;
		Data.Equipment [ItemType.Glider] = 7;
	}

	// Loads the level the way the menu hands it over (LevelData in Global, then LaunchGameCommand's LoadLevel), with the base cockpit, booster and glider.
	static void Load (int index, bool nightmare = false)
	{
		LevelData level = Global.GetOrCreate<LevelData> ("levelData");
		level.LevelConfig = Main.injectionBinder.GetInstance<ILevelList> () [index];
		level.HasNightmare = nightmare;
		Equip ();
		Application.LoadLevel ("GameScene");
		Play.Run ("frames 32");
	}

	static void StartLevel (int index, bool nightmare = false)
	{
		Open ();
		Load (index, nightmare);
	}

	static void Launch (int length = 400, int height = 216)
	{
		Play.Run ("touch 100 " + height);
		Play.Run ("touch " + (100 + length) + " " + height);
		Play.Run ("release");
		for (int i = 0; i < 60 && !Dog.IsLaunched; i++)
			Play.Run ("frames 1");
	}

	static void Tap ()
	{
		Play.Run ("touch 640 360");
		Play.Run ("release");
		Play.Run ("frames 1");
	}

	// Taps each time the falling dog drops below the height, until done or the dog stops.
	static void Fly (float height, Func<bool> done)
	{
		for (int i = 0; i < 5000 && !Dog.IsStopped && !done (); i++) {
			if (Dog.Velocity.y < 0 && Dog.Position.y < height)
				Tap ();
			else
				Play.Run ("frames 1");
		}
	}

	static void Fly (float height, float x = float.MaxValue)
	{
		Fly (height, () => Dog.Position.x >= x);
	}

	static List<ObstacleType> Hits ()
	{
		List<ObstacleType> hits = new List<ObstacleType> ();
		Dog.OnCollision += hits.Add;
		return hits;
	}

	[Fact]
	public void LevelFromTheMenuStreamsInAsTheDogFliesAndTheHudCounts ()
	{
		Open ();
		Data.CurrentStateFTU = FTUState.StateEND;
		Equip ();
		Main.dispatcher.Dispatch (DataEvents.SaveGameDatas);
		Play.Start (true);
		Play.Run ("frames 4");
		Play.Run ("click LoadingScene/ButtonGroup/PlayButton");
		Play.Run ("frames 10");
		Play.Run ("click MenuRoot/ScrollView/Levels/Cloud1");
		Play.Run ("click ChallengePopup(Clone)/Popup/PlayButton");
		Play.Run ("click GaragePopup(Clone)/Garage/PlayButton");
		Play.Run ("frames 70");
		Assert.Equal ("GameScene", Engine.CurrentScene);
		Assert.Equal ("Level1", Global.GetOrCreate<LevelData> ("levelData").LevelConfig.Name);
		Assert.Equal ("0", Label ("DistanceGroup/DistanceLabel"));
		Assert.Equal ("0 / 3", Label ("CollectibleGroup/CollectibleLabel"));
		Assert.Equal ("0 / 1", Label ("CheckpointGroup/CheckpointLabel"));
		Assert.NotNull (Element ("Launcher"));
		Assert.Null (Element ("Checkpoint"));
		Launch ();
		Fly (11, 320);
		Assert.NotNull (Element ("Checkpoint"));
		Assert.InRange (float.Parse (Label ("DistanceGroup/DistanceLabel")), Dog.Position.x * 0.2f - 1, Dog.Position.x * 0.2f + 1);
		Assert.Equal (Data.GetCounter ("birds") + " / 3", Label ("CollectibleGroup/CollectibleLabel"));
		Assert.Equal ("1 / 1", Label ("CheckpointGroup/CheckpointLabel"));
	}

	[Fact]
	public void SwipeLaunchesTapBoostsLongTouchGlidesLandingBouncesAndEnergyRefills ()
	{
		StartLevel (0);
		Launch ();
		Assert.True (Dog.IsLaunched);
		Assert.Equal (GameState.GAME, Game.State);
		float gauge = Gauge.Percentage;
		Tap ();
		Assert.Equal ("Boost", Animation);
		Assert.InRange (Gauge.Percentage, gauge - 0.15f, gauge - 0.13f);
		Play.Run ("touch 640 360");
		Play.Run ("frames 20");
		Assert.Equal ("Plane", Animation);
		gauge = Gauge.Percentage;
		Play.Run ("frames 10");
		Assert.True (Gauge.Percentage < gauge);
		Play.Run ("release");
		List<ObstacleType> hits = Hits ();
		Fly (9, () => {
			bool hit = hits.Contains (ObstacleType.Energy);
			if (!hit)
				gauge = Gauge.Percentage;
			return hit;
		});
		Assert.True (Gauge.Percentage > gauge + 0.1f);
		Assert.NotNull (GameObject.Find ("GameScene/HUD/HUDBonus/BonusNGUI(Clone)"));
		Fly (0, () => {
			bool bounced = Dog.Position.y < 4 && Dog.Velocity.y > 0;
			if (!bounced)
				gauge = Gauge.Percentage;
			return bounced;
		});
		Assert.Equal ("Rebond", Animation);
		Assert.InRange (Gauge.Percentage, gauge - 0.1f, gauge - 0.09f);
	}

	[Fact]
	public void BirdsAndCheckpointsCountUpAndTheCursorLeadsToTheNextCheckpoint ()
	{
		StartLevel (0);
		List<ObstacleType> hits = Hits ();
		Launch ();
		Fly (11, 290);
		Assert.Equal (0, Data.CheckpointPassed);
		Assert.NotNull (GameObject.Find ("GameScene/HUD/Cursor"));
		Assert.True (hits.Count (h => h == ObstacleType.Collectible) >= 2);
		Assert.Equal (Data.GetCounter ("birds") + " / 3", Label ("CollectibleGroup/CollectibleLabel"));
		Fly (11, 310);
		Assert.Equal (1, Data.GetCounter ("checkpoints"));
		Assert.Equal ("1 / 1", Label ("CheckpointGroup/CheckpointLabel"));
		Assert.Equal (1, Data.CheckpointPassed);
		Assert.Null (GameObject.Find ("GameScene/HUD/Cursor"));
	}

	[Fact]
	public void BombsWindRainAndTheNightmareActOnTheDog ()
	{
		StartLevel (0);
		List<ObstacleType> hits = Hits ();
		Launch ();
		Fly (8);
		Assert.Equal (ObstacleType.Malus, hits.Last ());
		Assert.Equal ("Crash", Animation);

		StartLevel (4);
		Launch ();
		Fly (13, 400);
		Assert.True (Dog.Ballast > 0);

		StartLevel (3);
		Launch ();
		Fly (13, 500);
		int birds = Data.GetCounter ("birds");
		Fly (13, 550);
		Assert.True (Data.GetCounter ("birds") < birds);

		StartLevel (0, true);
		Assert.Equal ("60", GameObject.Find ("Nightmare(Clone)/UI/ClockSprite/TimerLabel").GetComponent<UILabel> ().text);
		Launch ();
		Fly (11);
		Assert.True (Dog.HasBeenCaught);
		Assert.NotNull (GameObject.Find ("Alarm(Clone)"));
		Play.Run ("frames 200");
		Assert.Equal ("MenuScene", Engine.CurrentScene);
	}

	[Fact]
	public void LaunchForceFollowsTheSwipeWithinTheLaunchersBounds ()
	{
		StartLevel (0);
		Launch (60);
		Assert.InRange (Dog.Velocity.x, 7.9f, 8.1f);
		Assert.NotEqual ("YEAAAH!", Label ("PopLabel"));

		StartLevel (0);
		Launch (600);
		Assert.InRange (Dog.Velocity.x, 19.7f, 20.1f);
		Assert.Equal ("YEAAAH!", Label ("PopLabel"));

		StartLevel (0);
		Launch (400, 700);
		Assert.False (Dog.IsLaunched);
	}

	[Fact]
	public void BoostsWeakenOnALowGaugeAndStopBelowTheLowMarkOrWhileDisabled ()
	{
		StartLevel (0);
		Launch ();
		Gauge.Delta (-0.88f);
		Tap ();
		Assert.InRange (Gauge.Percentage, 0, 0.01f);
		Gauge.Delta (0.05f);
		float speed = Dog.Velocity.y;
		Tap ();
		Assert.InRange (Gauge.Percentage, 0.05f, 0.06f);
		Assert.True (Dog.Velocity.y < speed);
		Gauge.Delta (0.5f);
		Gauge.Disable (1);
		Play.Run ("frames 1");
		float gauge = Gauge.Percentage;
		speed = Dog.Velocity.y;
		Tap ();
		Assert.Equal (gauge, Gauge.Percentage);
		Assert.True (Dog.Velocity.y < speed);
	}

	[Fact]
	public void AChallengeGivesAPendingStarAndTheBalancingRewardThenOneCreditAndNothingOnANightmare ()
	{
		Open ();
		Main.injectionBinder.GetInstance<IBalancingData> ().Fill (Boomlagoon.JSON.JSONArray.Parse ("[{\"name\":\"ChallengeSoftCreditReward\",\"value\":\"40\"}]"));
		Load (0);
		Launch ();
		Fly (11, 310);
		Assert.Equal (40, Data.SoftCredit);
		Assert.Equal (1, Data.GetLevelStarsPending (1));
		Assert.Equal ("Checkpoint challenge complete!", Label ("PopLabel"));

		Open ();
		Data.SetLevelStar (1, ChallengeType.CHECKPOINT, false);
		Data.SetLevelStar (1, ChallengeType.CHECKPOINT, true);
		Load (0);
		Launch ();
		Fly (11, 310);
		Assert.Equal (1, Data.SoftCredit);

		StartLevel (0, true);
		Launch ();
		Fly (11, 310);
		Assert.Equal (1, Data.GetCounter ("checkpoints"));
		Assert.Equal (0, Data.SoftCredit);
		Assert.Equal (0, Data.GetLevelStarsPending (1));
	}

	[Fact]
	public void PassingTheSavedRecordPopsNewBestScoreOnce ()
	{
		Open ();
		Data.SetLevelRecord (1, 30);
		Load (0);
		List<ChallengeType> done = new List<ChallengeType> ();
		Game.OnChallengeComplete += (type, value) => done.Add (type);
		Launch ();
		Fly (11, 140);
		Assert.DoesNotContain (ChallengeType.RECORD, done);
		Fly (11, 160);
		Assert.Equal ("New Best Score!", Label ("PopLabel"));
		Fly (11, 300);
		Assert.Single (done, ChallengeType.RECORD);
	}

	[Fact]
	public void WhenTheDogStopsReachedChallengesGiveStarsAndCreditsAndTheEndOfTheLevelIsAskedFor ()
	{
		Open ();
		Data.SetLevelRecord (1, 50);
		Load (0);
		Launch ();
		Fly (11);
		Assert.Equal (GameState.STOP, Game.State);
		Assert.Equal (0, Data.GetLevelStars (1));
		Assert.Equal (1, Data.GetLevelStarsPending (1));
		Play.Run ("frames 60");
		Assert.True (Data.HasSuccessChallenge (1, ChallengeType.CHECKPOINT));
		Assert.Equal (1, Data.GetLevelStars (1));
		Assert.Equal (25, Data.SoftCredit);
		Assert.Equal (GameState.OVER, Game.State);
		int record = Data.GetLevelRecord (1);
		Assert.Equal ((int)Game.Distance, record);
		Play.Run ("frames 120");
		Assert.NotNull (GameObject.Find ("GameScene/PopupContainer/PopupEndGame(Clone)/Popup"));
		Play.Start (true);
		Assert.Equal (record, Data.GetLevelRecord (1));
		Assert.Equal (1, Data.GetLevelStars (1));
	}
}
