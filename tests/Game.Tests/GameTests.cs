/*
 * Drives the game scene with scripted input and frame steps, then checks the dog's motion, the
 * gauge, the HUD labels, obstacle effects, challenge rewards and the saved record. Each test loads
 * a level through Open, Equip and Level, then mixes Launch, Tap and Fly with raw "touch", "frames"
 * and "release" commands, asserting on Dog, Gauge, Player and Game in between. Hits subscribes a
 * list to the current dog's collisions, so it must be called after the level is loaded and before
 * the flight it observes. Some tests call StartLevel again to try several levels or modes in one
 * method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{
	/// <summary>
	/// Prefix of the in-game HUD; Label joins it with a path relative to the HUD.
	/// </summary>
	const string Hud = "GameScene/HUD/HUDGame/";

	/// <summary>
	/// Looked up again on every access rather than cached, so it always follows whatever Dog
	/// returns after a level restart.
	/// </summary>
	static GaugeController Gauge { get { return Dog.GetComponent<GaugeController> (); } }

	/// <summary>
	/// Compared with literal animation names such as "Boost", "Plane", "Crash" and "Rebond".
	/// </summary>
	static string Animation { get { return Dog.GetComponent<DBSprite> ().Animation; } }

	static string Label (string path)
	{
		return Text (Hud + path);
	}

	/// <summary>
	/// Walks every object in Engine.Objects and all of its children, and matches the prefab name
	/// plus Unity's "(Clone)" suffix for instantiated copies; for example, Element ("Launcher")
	/// finds "Launcher(Clone)". It returns null when no active copy exists, so Assert.Null covers
	/// both absent and inactive elements.
	/// </summary>
	static GameObject Element (string name)
	{
		return Engine.Objects.SelectMany (o => o.GetComponentsInChildren<Transform> ()).Select (t => t.gameObject).FirstOrDefault (g => g.name == name + "(Clone)" && g.activeInHierarchy);
	}

	/// <summary>
	/// The index is zero-based: the challenge tests load index 0 and then read stars and records
	/// for level 1.
	/// </summary>
	static void Load (int index, bool nightmare = false)
	{
		Equip ();
		Level (index, nightmare);
	}

	static void StartLevel (int index, bool nightmare = false)
	{
		Open ();
		Load (index, nightmare);
	}

	/// <summary>
	/// The list is filled by the collision event of the dog that exists when this is called, and it
	/// keeps growing for the rest of the test.
	/// </summary>
	static List<ObstacleType> Hits ()
	{
		List<ObstacleType> hits = new List<ObstacleType> ();
		Dog.OnCollision += hits.Add;
		return hits;
	}

	[Fact]
	public void LevelFromTheMenuStreamsInAsTheDogFliesAndTheHudCounts ()
	{
		EnterMenu (Equip);
		Play.Run ("click MenuRoot/ScrollView/Levels/Cloud1");
		Play.Run ("click ChallengePopup(Clone)/Popup/PlayButton");
		Play.Run ("click GaragePopup(Clone)/Garage/PlayButton");
		// These frames let the game scene finish loading before the HUD is read.
		Play.Run ("frames 70");
		Assert.Equal ("GameScene", Engine.CurrentScene);
		Assert.Equal ("Level1", Global.GetOrCreate<LevelData> ("levelData").LevelConfig.Name);
		Assert.Equal ("0", Label ("DistanceGroup/DistanceLabel"));
		// Level 1 has 3 collectibles and 1 checkpoint; both counters start at zero.
		Assert.Equal ("0 / 3", Label ("CollectibleGroup/CollectibleLabel"));
		Assert.Equal ("0 / 1", Label ("CheckpointGroup/CheckpointLabel"));
		Assert.NotNull (Element ("Launcher"));
		Assert.Null (Element ("Checkpoint"));
		Launch ();
		Fly (11, 320);
		Assert.NotNull (Element ("Checkpoint"));
		// The distance label is the dog's x position times 0.2, within ±1. For example, x = 1500
		// must give a label between 299 and 301.
		Assert.InRange (float.Parse (Label ("DistanceGroup/DistanceLabel")), Dog.Position.x * 0.2f - 1, Dog.Position.x * 0.2f + 1);
		Assert.Equal (Player.GetCounter ("birds") + " / 3", Label ("CollectibleGroup/CollectibleLabel"));
		Assert.Equal ("1 / 1", Label ("CheckpointGroup/CheckpointLabel"));
	}

	[Fact]
	public void SwipeLaunchesTapBoostsLongTouchGlidesLandingBouncesAndEnergyRefills ()
	{
		StartLevel (0);
		Launch ();
		Assert.True (Dog.IsLaunched);
		Assert.Equal (GameState.GAME, Game.State);
		// The tap below must cost between 0.13 and 0.15 of the gauge.
		float gauge = Gauge.Percentage;
		Tap ();
		Assert.Equal ("Boost", Animation);
		Assert.InRange (Gauge.Percentage, gauge - 0.15f, gauge - 0.13f);
		// Holding a touch at the screen centre switches the dog to gliding ("Plane") within 20
		// frames, and the gauge keeps falling while the touch is held.
		Play.Run ("touch 640 360");
		Play.Run ("frames 20");
		Assert.Equal ("Plane", Animation);
		gauge = Gauge.Percentage;
		Play.Run ("frames 10");
		Assert.True (Gauge.Percentage < gauge);
		Play.Run ("frames 90");
		// After 90 frames of gliding, the dog falls no faster than 4 units per second.
		Assert.InRange (Dog.Velocity.y, -4, 0);
		Play.Run ("release");
		List<ObstacleType> hits = Hits ();
		// The predicate saves the gauge on each step until the energy pickup is hit, so gauge
		// holds the value from just before the refill.
		Fly (9, () => {
			bool hit = hits.Contains (ObstacleType.Energy);
			if (!hit)
				gauge = Gauge.Percentage;
			return hit;
		});
		Assert.True (Gauge.Percentage > gauge + 0.1f);
		Assert.NotNull (GameObject.Find ("GameScene/HUD/HUDBonus/BonusNGUI(Clone)"));
		Fly (0, () => {
			// A bounce is detected as being low (y < 4) while already moving upward; the gauge is
			// saved until then, so the check below measures a bounce cost of 0.09 to 0.1.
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
		Assert.Equal (0, Player.CheckpointPassed);
		Assert.NotNull (GameObject.Find ("GameScene/HUD/Cursor"));
		// At least two collectibles are hit by this point, but the exact count can vary, so the
		// label is compared with the counter.
		Assert.True (hits.Count (h => h == ObstacleType.Collectible) >= 2);
		Assert.Equal (Player.GetCounter ("birds") + " / 3", Label ("CollectibleGroup/CollectibleLabel"));
		Vector2 checkpoint = GameObject.Find ("Level").GetComponent<LevelView> ().GetNextCheckpoint (Dog.Position.x);
		// Rotating the +x axis by the cursor's rotation gives the direction the cursor points.
		// That angle must match the angle from the dog to the next checkpoint within 0.02 radians.
		Vector3 pointing = GameObject.Find ("GameScene/HUD/Cursor").transform.rotation * new Vector3 (1, 0, 0);
		float angle = Mathf.Atan2 (checkpoint.y - Dog.Position.y, checkpoint.x - Dog.Position.x);
		Assert.InRange (Mathf.Atan2 (pointing.y, pointing.x), angle - 0.02f, angle + 0.02f);
		Fly (11, 310);
		Assert.Equal (1, Player.GetCounter ("checkpoints"));
		Assert.Equal ("1 / 1", Label ("CheckpointGroup/CheckpointLabel"));
		Assert.Equal (1, Player.CheckpointPassed);
		// Once the only checkpoint is passed, the cursor is removed from the HUD.
		Assert.Null (GameObject.Find ("GameScene/HUD/Cursor"));
	}

	[Fact]
	public void BombsWindRainAndTheNightmareActOnTheDog ()
	{
		StartLevel (0);
		List<ObstacleType> hits = Hits ();
		Launch ();
		Fly (8);
		// The last thing hit on level index 0 is a Malus, and the dog plays "Crash".
		Assert.Equal (ObstacleType.Malus, hits.Last ());
		Assert.Equal ("Crash", Animation);

		StartLevel (4);
		Launch ();
		Fly (13, 400);
		Assert.True (Dog.Ballast > 0);

		StartLevel (3);
		Launch ();
		Fly (13, 500);
		int birds = Player.GetCounter ("birds");
		Fly (13, 550);
		// On level index 3, the birds counter goes down between the two flight stops.
		Assert.True (Player.GetCounter ("birds") < birds);

		StartLevel (0, true);
		// The nightmare timer label starts at 60.
		Assert.Equal ("60", GameObject.Find ("Nightmare(Clone)/UI/ClockSprite/TimerLabel").GetComponent<UILabel> ().text);
		Launch ();
		Fly (11);
		Assert.True (Dog.HasBeenCaught);
		Assert.NotNull (GameObject.Find ("Alarm(Clone)"));
		int rang = 0;
		// The count must be exactly 1 after 200 frames: the alarm completes once and the game
		// returns to the menu.
		GameObject.Find ("Alarm(Clone)/Clock").GetComponent<AlarmController> ().OnAlarmComplete += () => rang++;
		Play.Run ("frames 200");
		Assert.Equal (1, rang);
		Assert.Equal ("MenuScene", Engine.CurrentScene);
	}

	[Fact]
	public void WithoutALauncherTheDogWaitsAndTakesOffWithItsBoostersKick ()
	{
		Open ();
		Equip ();
		// Errors written to stderr are captured so the check at the end can see whether
		// PlayerController.Update failed. The finally block restores the real stream even if a
		// step throws.
		TextWriter stderr = Console.Error;
		StringWriter errors = new StringWriter ();
		Console.SetError (errors);
		try {
			// A default LevelConfig is set before the scene loads; with it, the test expects no
			// launcher.
			Global.GetOrCreate<LevelData> ("levelData").LevelConfig = new LevelConfig ();
			Application.LoadLevel ("GameScene");
			Play.Run ("frames 32");
			// The dog's world position is converted to screen pixels so the swipe starts 100 px to
			// its left and ends 300 px to its right.
			Vector3 dog = Camera.main.WorldToScreenPoint (Dog.Position);
			Play.Run ("touch " + (int)(dog.x - 100) + " " + (int)dog.y);
			Play.Run ("touch " + (int)(dog.x + 300) + " " + (int)dog.y);
			Play.Run ("release");
			Play.Run ("frames 10");
		} finally {
			Console.SetError (stderr);
		}
		Assert.Null (Element ("Launcher"));
		Assert.True (Dog.IsLaunched);
		Assert.DoesNotContain ("PlayerController.Update", errors.ToString ());
	}

	[Fact]
	public void LaunchForceFollowsTheSwipeWithinTheLaunchersBounds ()
	{
		StartLevel (0);
		// A short swipe gives a horizontal speed of about 8 and no "YEAAAH!" popup; the long swipe
		// below gives about 20 and shows the popup.
		Launch (60);
		Assert.InRange (Dog.Velocity.x, 7.9f, 8.1f);
		Assert.NotEqual ("YEAAAH!", Label ("PopLabel"));

		StartLevel (0);
		Launch (600);
		Assert.InRange (Dog.Velocity.x, 19.7f, 20.1f);
		Assert.Equal ("YEAAAH!", Label ("PopLabel"));

		StartLevel (0);
		// With these arguments, the dog stays on the launcher.
		Launch (400, 700);
		Assert.False (Dog.IsLaunched);
	}

	[Fact]
	public void BoostsWeakenOnALowGaugeAndStopBelowTheLowMarkOrWhileDisabled ()
	{
		StartLevel (0);
		Launch ();
		// Drops the gauge almost to empty. The tap then drains what remains to between 0 and 0.01.
		Gauge.Delta (-0.88f);
		Tap ();
		Assert.InRange (Gauge.Percentage, 0, 0.01f);
		Gauge.Delta (0.05f);
		float speed = Dog.Velocity.y;
		Tap ();
		// Starting from 0.05, the gauge is not spent, and the dog's vertical speed still falls
		// because the boost does not lift it.
		Assert.InRange (Gauge.Percentage, 0.05f, 0.06f);
		Assert.True (Dog.Velocity.y < speed);
		Gauge.Delta (0.5f);
		// The frame step lets the disable take effect before the gauge and speed are sampled.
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
		// Sets the soft credit reward for a challenge to 40 before the level is loaded, so the
		// first run below pays 40.
		Main.injectionBinder.GetInstance<IBalancingData> ().Fill (Boomlagoon.JSON.JSONArray.Parse ("[{\"name\":\"ChallengeSoftCreditReward\",\"value\":\"40\"}]"));
		Load (0);
		Launch ();
		Fly (11, 310);
		Assert.Equal (40, Player.SoftCredit);
		Assert.Equal (1, Player.GetLevelStarsPending (1));
		Assert.Equal ("Checkpoint challenge complete!", Label ("PopLabel"));

		Open ();
		// With the checkpoint star already recorded through these two calls, reaching the
		// checkpoint again pays 1 soft credit instead of the reward.
		Player.SetLevelStar (1, ChallengeType.CHECKPOINT, false);
		Player.SetLevelStar (1, ChallengeType.CHECKPOINT, true);
		Load (0);
		Launch ();
		Fly (11, 310);
		Assert.Equal (1, Player.SoftCredit);

		// In nightmare mode, the checkpoint still counts, but it pays nothing and leaves no
		// pending star.
		StartLevel (0, true);
		Launch ();
		Fly (11, 310);
		Assert.Equal (1, Player.GetCounter ("checkpoints"));
		Assert.Equal (0, Player.SoftCredit);
		Assert.Equal (0, Player.GetLevelStarsPending (1));
	}

	[Fact]
	public void PassingTheSavedRecordPopsNewBestScoreOnce ()
	{
		Open ();
		// A saved record of 30 lies between the two flight stops below, so RECORD must not fire at
		// the first stop but must fire at the second.
		Player.SetLevelRecord (1, 30);
		Load (0);
		List<ChallengeType> done = new List<ChallengeType> ();
		Game.OnChallengeComplete += (type, value) => done.Add (type);
		Launch ();
		Fly (11, 140);
		Assert.DoesNotContain (ChallengeType.RECORD, done);
		Fly (11, 160);
		Assert.Equal ("New Best Score!", Label ("PopLabel"));
		Fly (11, 300);
		// Assert.Single proves that flying on past the record does not raise the challenge a
		// second time.
		Assert.Single (done, ChallengeType.RECORD);
	}

	[Fact]
	public void WhenTheDogStopsReachedChallengesGiveStarsAndCreditsAndTheEndOfTheLevelIsAskedFor ()
	{
		Open ();
		Player.SetLevelRecord (1, 50);
		Load (0);
		Launch ();
		// Flies until the dog stops. The star is pending at first, and only becomes earned after
		// the 60 frames below.
		Fly (11);
		Assert.Equal (GameState.STOP, Game.State);
		Assert.Equal (0, Player.GetLevelStars (1));
		Assert.Equal (1, Player.GetLevelStarsPending (1));
		Play.Run ("frames 60");
		Assert.True (Player.HasSuccessChallenge (1, ChallengeType.CHECKPOINT));
		Assert.Equal (1, Player.GetLevelStars (1));
		// 25 is the reward when no balancing value has been filled in, unlike the 40 set in the
		// previous test.
		Assert.Equal (25, Player.SoftCredit);
		Assert.Equal (GameState.OVER, Game.State);
		int record = Player.GetLevelRecord (1);
		// The saved record is the final distance truncated to an int.
		Assert.Equal ((int)Game.Distance, record);
		Play.Run ("frames 120");
		Assert.NotNull (GameObject.Find ("GameScene/PopupContainer/PopupEndGame(Clone)/Popup"));
		// Restarts and checks that the record and the earned star are still there.
		Play.Start (true);
		Assert.Equal (record, Player.GetLevelRecord (1));
		Assert.Equal (1, Player.GetLevelStars (1));
	}
}
