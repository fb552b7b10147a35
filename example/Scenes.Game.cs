/*
 * Registers the GameScene builder and the game prefabs. The scene builder is also stored in
 * BuildGame so the FTU scene can reuse it. It creates a GameRoot with a tagged main camera and
 * shake settings, a physics player with skeleton sprites, gauge and launch collider, input, sound
 * and transition objects, container objects, a HUD, and then the game controller and popup
 * container. Prefabs come from three helpers. GameElement makes a named, tagged object with an
 * ElementController, GameObstacle adds a 2×2 collider and ObstacleController settings, and
 * GameAlarm builds a clock with a pendulum.
 */
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterGame ()
	{
		// The assignment expression both stores the builder in BuildGame and passes that same
		// delegate to RegisterScene.
		Engine.RegisterScene ("GameScene", BuildGame = () => {
			Transform root = new GameObject ("GameScene").AddComponent<GameRoot> ().transform;
			GameObject camera = Child (root, "Main Camera");
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3 (0, 5, -10);
			camera.AddComponent<Camera> ();
			ShakeCamera shake = camera.AddComponent<ShakeCamera> ();
			// The chained assignments give ground, crash and boost identical settings: 2 shakes,
			// 0.1 each, amplitude 1.
			shake.nbShakeGround = shake.nbShakeCrash = shake.nbShakeBoost = 2;
			shake.timeShakeGround = shake.timeShakeCrash = shake.timeShakeBoost = 0.1f;
			shake.amplitudeGround = shake.amplitudeCrash = shake.amplitudeBoost = 1;
			Child (root, "Sky").tag = "Sky";

			GameObject player = Child (root, "Player");
			player.AddComponent<Rigidbody2D> ();
			player.AddComponent<BoxCollider2D> ();
			// Two calls leave two DBSprite components on the player, each with its own "{}" text
			// asset.
			GameSkeleton (player);
			GameSkeleton (player);
			PlayerController controller = player.AddComponent<PlayerController> ();
			controller.solidityFactor = Vector2.one;
			controller.onContinueImpulse = new Vector2 (5, 10);
			player.AddComponent<GaugeController> ();
			Child (player.transform, "Bottom").transform.localPosition = new Vector3 (0, -0.5f, 0);
			// The child is named by PlayerController.COLLIDER_LAUNCH, so it matches whatever name
			// that constant holds.
			GameObject launch = Child (player.transform, PlayerController.COLLIDER_LAUNCH);
			launch.AddComponent<BoxCollider2D> ().size = new Vector2 (4, 3);
			launch.AddComponent<LaunchCollider> ().inputInterval = 0.5f;

			Child (root, "Input").AddComponent<InputController> ().longTapInterval = 0.25f;
			GameObject sound = Child (root, "Sound");
			// Three AudioSource components are added before SoundManager.
			for (int i = 0; i < 3; i++)
				sound.AddComponent<AudioSource> ();
			sound.AddComponent<SoundManager> ();
			Child (root, "Transition").AddComponent<TransitionController> ();
			Child (root, "Environments");
			Child (root, "Obstacles");
			Child (root, "Tiles");
			Child (root, "Level").AddComponent<LevelView> ();

			GameObject hud = Child (root, "HUD");
			Camera hudCamera = hud.AddComponent<Camera> ();
			Child (hud.transform, "HUDGame").AddComponent<HUDGameView> ();
			Child (hud.transform, "PauseButton").AddComponent<HUDPauseView> ();
			Child (hud.transform, "HUDBonus").AddComponent<HUDBonusView> ();
			// The gauge sprite sits two levels down, at HUD/Gauge/GaugeSprite, and reads the HUD
			// camera assigned below.
			GameObject gauge = Child (Child (hud.transform, "Gauge").transform, "GaugeSprite");
			UpdateGauge update = gauge.AddComponent<UpdateGauge> ();
			update.cameraGauge = hudCamera;
			update.seuilWarning = 0.2f;
			Child (hud.transform, "Cursor").AddComponent<CursorView> ().distance = 0.2f;
			// After the HUD: its mediator asks for IGameController first, so the view is injected before it registers and keeps the dispatcher GameMediator listens to.
			Child (root, "GameController").AddComponent<GameView> ();
			Child (root, "PopupContainer").AddComponent<GamePopupContainerView> ();
		});

		Engine.RegisterPrefab ("Prefabs/Launcher", () => {
			GameObject go = GameElement ("Launcher", "Launcher");
			LauncherController launcher = go.AddComponent<LauncherController> ();
			launcher.accelerationDuration = 0.5f;
			launcher.accelerationValue = 0.1f;
			launcher.takeoffImpulseXMin = 8;
			launcher.takeoffImpulseXMax = 20;
			launcher.takeoffImpluseXCoeff = 0.05f;
			// The launcher's Start and End markers sit at y 2.5, 4 units apart, from x = -6 to x =
			// -2.
			Child (go.transform, "Start").transform.localPosition = new Vector3 (-6, 2.5f, 0);
			Child (go.transform, "End").transform.localPosition = new Vector3 (-2, 2.5f, 0);
			return go;
		});
		Engine.RegisterPrefab ("Prefabs/Tile", () => GameElement ("Tile", "Tile"));
		Engine.RegisterPrefab ("Prefabs/Bird", () => {
			GameObject go = GameElement ("Bird", "Environment");
			go.AddComponent<BoxCollider2D> ().size = new Vector2 (2, 2);
			BirdController bird = go.AddComponent<BirdController> ();
			bird.oscillationSpeed = 0.1f;
			bird.oscillationHeight = 0.5f;
			bird.positionFirstBird = 1;
			bird.distanceBetweenBird = 0.5f;
			return go;
		});
		Engine.RegisterPrefab ("Prefabs/Checkpoint", () => {
			GameObject go = GameElement ("Checkpoint", "Environment");
			go.AddComponent<BoxCollider2D> ().size = new Vector2 (1, 8);
			CheckpointController checkpoint = go.AddComponent<CheckpointController> ();
			checkpoint.smallTargetPercent = 0.2f;
			checkpoint.mediumTargetPercent = 0.5f;
			checkpoint.bigImpulse = new Vector2 (6, 12);
			checkpoint.mediumImpulse = new Vector2 (4, 8);
			checkpoint.smallImpulse = new Vector2 (2, 4);
			return go;
		});
		// Arguments are gauge delta, gauge disable duration, braking and impulse. Energy adds 0.25
		// and BlackBomb takes 0.2, disables for 1 and brakes by (0.5, 0.5).
		Engine.RegisterPrefab ("Prefabs/Energy", () => GameObstacle ("Energy", 0.25f, 0, Vector2.zero, Vector2.zero));
		Engine.RegisterPrefab ("Prefabs/EnergyBonus", () => GameObstacle ("EnergyBonus", 0.1f, 0, Vector2.zero, Vector2.zero));
		Engine.RegisterPrefab ("Prefabs/EnergyFTU", () => GameObstacle ("EnergyFTU", 0.25f, 0, Vector2.zero, Vector2.zero));
		Engine.RegisterPrefab ("Prefabs/BlackBomb", () => GameObstacle ("BlackBomb", -0.2f, 1, new Vector2 (0.5f, 0.5f), Vector2.zero));
		Engine.RegisterPrefab ("Prefabs/Balloon", () => GameObstacle ("Balloon", 0, 0, new Vector2 (0, 1), new Vector2 (0, 12)));
		Engine.RegisterPrefab ("Prefabs/WindArea", () => {
			GameObject go = GameElement ("WindArea", "Environment");
			WindAreaController wind = go.AddComponent<WindAreaController> ();
			wind.minSpeed = 2;
			wind.windForce = new Vector2 (0.02f, 0);
			wind.tickInterval = 1;
			wind.startObject = Child (go.transform, "Start");
			wind.endObject = Child (go.transform, "End");
			wind.upObject = Child (go.transform, "Up");
			wind.downObject = Child (go.transform, "Down");
			// The markers sit 50 units right, 15 up and 15 down from the wind area's origin.
			wind.endObject.transform.localPosition = new Vector3 (50, 0, 0);
			wind.upObject.transform.localPosition = new Vector3 (0, 15, 0);
			wind.downObject.transform.localPosition = new Vector3 (0, -15, 0);
			return go;
		});
		Engine.RegisterPrefab ("Prefabs/Rain", () => {
			GameObject go = GameElement ("Rain", "Environment");
			RainController rain = go.AddComponent<RainController> ();
			rain.braking = new Vector2 (0.005f, 0);
			rain.transitionDuration = 1;
			rain.maxBallastWeight = 5;
			rain.maxBallastDuration = 2;
			return go;
		});
		Engine.RegisterPrefab ("Prefabs/Nightmare", () => {
			// A plain object, not GameElement, so Nightmare gets no tag and no ElementController;
			// the skeleton is on its Monster child.
			GameObject go = new GameObject ("Nightmare");
			GameObject monster = Child (go.transform, "Monster");
			GameSkeleton (monster);
			monster.AddComponent<NightmareController> ();
			Child (go.transform, "UI");
			return go;
		});
		Engine.RegisterPrefab ("Prefabs/Alarm", () => GameAlarm ("Alarm"));
		Engine.RegisterPrefab ("Prefabs/AlarmFTU", () => GameAlarm ("AlarmFTU"));
		Engine.RegisterPrefab ("Prefabs/BonusNGUI", () => {
			GameObject go = new GameObject ("BonusNGUI");
			go.AddComponent<AnimationBonus> ();
			return go;
		});
	}

	/// <summary>
	/// Skeleton and atlas share one TextAsset holding "{}".
	/// </summary>
	static void GameSkeleton (GameObject go)
	{
		DBSprite sprite = go.AddComponent<DBSprite> ();
		sprite.skeleton = sprite.atlas = new TextAsset ("{}");
	}

	/// <summary>
	/// The tag is set in the object initializer before ElementController is added.
	/// </summary>
	static GameObject GameElement (string name, string tag)
	{
		GameObject go = new GameObject (name) { tag = tag };
		go.AddComponent<ElementController> ();
		return go;
	}

	/// <summary>
	/// Every obstacle gets the tag Obstacle, a 2×2 collider and the same shake values of 2, 0.1 and
	/// 1; only the four arguments differ.
	/// </summary>
	static GameObject GameObstacle (string name, float gaugeDelta, float disable, Vector2 braking, Vector2 impulse)
	{
		GameObject go = GameElement (name, "Obstacle");
		go.AddComponent<BoxCollider2D> ().size = new Vector2 (2, 2);
		ObstacleController obstacle = go.AddComponent<ObstacleController> ();
		obstacle.gaugeDelta = gaugeDelta;
		obstacle.gaugeDisableDuration = disable;
		obstacle.onCollisionBraking = braking;
		obstacle.onCollisionImpulse = impulse;
		obstacle.nbShake = 2;
		obstacle.timeShake = 0.1f;
		obstacle.amplitudeShake = 1;
		return go;
	}

	/// <summary>
	/// AlarmController goes on the Clock child, and Pendulum stays an empty sibling.
	/// </summary>
	static GameObject GameAlarm (string name)
	{
		GameObject go = new GameObject (name);
		Child (go.transform, "Clock").AddComponent<AlarmController> ();
		Child (go.transform, "Pendulum");
		return go;
	}
}
