/*
 * Drives the game without a screen. Start clears every static singleton, the Global store and the
 * fake login flags, and points saves at a fresh temp folder unless asked to keep the old one. It
 * then loads the first scene. Run passes script commands such as frames, click and touch to
 * Program, and the other helpers build on both to find objects by path, seed player state and play
 * levels. Test parallelisation is off for the assembly because all this state is static and
 * shared.
 */
using System;
using System.IO;
using strange.extensions.context.impl;
using UnityEngine;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

public static class Play
{
	/// <summary>
	/// Read or created under the key the Global store holds it by; after Start clears the store,
	/// the first read gives a fresh player.
	/// </summary>
	public static PlayerData Player { get { return Global.GetOrCreate<PlayerData> ("playerData"); } }

	public static MVCSContext Main { get { return (MVCSContext)Context.firstContext; } }

	public static MVCSContext Menu { get { return (MVCSContext)GameObject.Find ("MenuRoot").GetComponent<MenuRoot> ().context; } }

	public static PlayerController Dog { get { return GameObject.Find ("Player").GetComponent<PlayerController> (); } }

	public static GameView Game { get { return GameObject.Find ("GameController").GetComponent<GameView> (); } }

	public static void Start (bool keepData = false)
	{
		Engine.Reset ();
		Branono.ServiceLocator.Reset ();
		// Nulls the cached cloud service through reflection so the next request builds a new one.
		typeof (Branono.Services.CloudFactory).GetField ("service", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue (null, null);
		Context.firstContext = null;
		((System.Collections.IDictionary)typeof (Global).GetField ("data", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue (null)).Clear ();
		FB.PlayerId = null;
		FB.CancelLogin = false;
		if (!keepData)
			Engine.DataPath = Path.Combine (Path.GetTempPath (), "spacedog-tests", Guid.NewGuid ().ToString ("N"));
		Scenes.Register ();
		Engine.LoadFirstScene (Scenes.First);
	}

	public static string Run (string line)
	{
		return Program.Run (line);
	}

	public static void Open (bool keepData = false)
	{
		Start (keepData);
		// Four frames let the first scene finish its startup.
		Run ("frames 4");
	}

	// A player past the tutorial, saved with what the setup gives him, restarts and plays into the menu.
	public static void EnterMenu (Action setup = null, bool keepData = false)
	{
		Open (keepData);
		// Marks the tutorial as finished, so Play leads to the menu rather than the tutorial
		// scene.
		Player.CurrentStateFTU = FTUState.StateEND;
		if (setup != null)
			setup ();
		Main.dispatcher.Dispatch (DataEvents.SaveGameDatas);
		// Restarts on the same folder, so the saved state is what gets loaded.
		Open (true);
		Run ("click LoadingScene/ButtonGroup/PlayButton");
		// Waits up to 10 frames for the scene change; the assertion fails the test if it never
		// happens.
		for (int i = 0; i < 10 && Engine.CurrentScene != "MenuScene"; i++)
			Run ("frames 1");
		Run ("frames 4");
		Xunit.Assert.Equal ("MenuScene", Engine.CurrentScene);
	}

	// A distance star on each level.
	public static void Stars (params int[] levels)
	{
		foreach (int level in levels)
			Player.SetLevelStar (level, ChallengeType.DISTANCE, true);
	}

	public static void SeeEveryReachableItem ()
	{
		foreach (int id in Player.GetPurchasableItems (Main.injectionBinder.GetInstance<IItemList> ()))
			Player.ViewItem (id);
	}

	public static bool Shown (string path)
	{
		return GameObject.Find (path) != null;
	}

	public static string Text (string path)
	{
		return GameObject.Find (path).GetComponent<UILabel> ().text;
	}

	// The base cockpit, booster and glider.
	public static void Equip ()
	{
		Player.Equipment [ItemType.Cockpit] = 1;
		Player.Equipment [ItemType.Booster] = 4;
		Player.Equipment [ItemType.Glider] = 7;
	}

	// The menu's hand-over: LevelData in Global, then LaunchGameCommand's LoadLevel.
	public static void Level (int index, bool nightmare = false)
	{
		LevelData level = Global.GetOrCreate<LevelData> ("levelData");
		level.LevelConfig = Main.injectionBinder.GetInstance<ILevelList> () [index];
		level.HasNightmare = nightmare;
		Application.LoadLevel ("GameScene");
		// Thirty-two frames let the game scene load and read the level handed over.
		Run ("frames 32");
	}

	/// <summary>
	/// Drags from x 100 to 100 plus length at the given height, so the defaults go from (100, 216)
	/// to (500, 216). It then waits up to 60 frames for the launch.
	/// </summary>
	public static void Launch (int length = 400, int height = 216)
	{
		Run ("touch 100 " + height);
		Run ("touch " + (100 + length) + " " + height);
		Run ("release");
		for (int i = 0; i < 60 && !Dog.IsLaunched; i++)
			Run ("frames 1");
	}

	public static void Tap ()
	{
		Run ("touch 640 360");
		Run ("release");
		Run ("frames 1");
	}

	// Taps each time the falling dog drops below the height, until done or the dog stops.
	public static void Fly (float height, Func<bool> done)
	{
		// Capped at 5000 frames so a dog that never stops cannot hang the test.
		for (int i = 0; i < 5000 && !Dog.IsStopped && !done (); i++) {
			if (Dog.Velocity.y < 0 && Dog.Position.y < height)
				Tap ();
			else
				Run ("frames 1");
		}
	}

	public static void Fly (float height, float x = float.MaxValue)
	{
		// The default x of float.MaxValue is never reached, so the flight lasts until the dog
		// stops or the cap is hit.
		Fly (height, () => Dog.Position.x >= x);
	}

	public static void UntilOver ()
	{
		// Steps the engine up to 3000 frames, then runs 150 more so the state after game over
		// settles.
		for (int i = 0; i < 3000 && Game.State != GameState.OVER; i++)
			Engine.Frame ();
		Run ("frames 150");
	}
}
