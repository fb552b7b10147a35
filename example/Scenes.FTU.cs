/*
 * Registers the FTUScene builder. It first runs the GameScene builder stored in BuildGame, then
 * finds that root, renames it and adapts it. The player gets forceConfig and a larger continue
 * impulse, a launcher prefab goes under Environments, and the root gets an FTUAnimation wired to
 * an animation camera, hand and mouse markers and HUD widgets, plus an FTUView pointing at a
 * Balloon child.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// RegisterGame assigns this when it registers GameScene; the FTU builder reads it only when
	/// the scene is built.
	/// </summary>
	static System.Action BuildGame;

	static partial void RegisterFTU ()
	{
		Engine.RegisterScene ("FTUScene", () => {
			BuildGame ();
			// The lookup by name only works before the rename below; after it, no object named
			// GameScene remains.
			Transform root = GameObject.Find ("GameScene").transform;
			root.name = "FTUScene";
			PlayerController player = root.Find ("Player").GetComponent<PlayerController> ();
			player.forceConfig = true;
			// This replaces the (5, 10) impulse that the game builder sets.
			player.onContinueImpulse = new Vector2 (35, 50);
			((GameObject)Object.Instantiate (Resources.Load ("Prefabs/Launcher"))).transform.SetParent (root.Find ("Environments"), false);

			// On the context's own object: its FixedUpdate reads the taps before the player's consumes them.
			FTUAnimation animation = root.gameObject.AddComponent<FTUAnimation> ();
			GameObject camera = Child (root, "AnimationCamera");
			animation.camAnimation = camera.AddComponent<Camera> ();
			animation.hand = Child (camera.transform, "Hand").transform;
			animation.mouse = Child (camera.transform, "Mouse").transform;
			animation.contenerPositionHand = Child (camera.transform, "HandPositions").transform;
			animation.contenerPositionMouse = Child (camera.transform, "MousePositions").transform;
			// The hand path runs from x = -2 to x = 2 under HandPositions.
			Child (animation.contenerPositionHand, "Start").transform.localPosition = new Vector3 (-2, 0, 0);
			Child (animation.contenerPositionHand, "End").transform.localPosition = new Vector3 (2, 0, 0);

			Transform hud = Child (Child (root, "UI Root").transform, "Camera").transform;
			animation.camHUD = hud.gameObject.AddComponent<Camera> ();
			hud = Child (hud, "HUDFTU").transform;
			animation.gauge = Child (hud, "Gauge").transform;
			animation.indicator = Child (hud, "Indicator").AddComponent<UILabel> ();
			animation.distance = Child (hud, "Distance").AddComponent<UILabel> ();
			animation.Bubble = Child (hud, "Bubble").transform;
			Child (animation.Bubble, "Label").AddComponent<UILabel> ();
			// Switched off right away, so Describe leaves it and its subtree out of dumps.
			Child (hud, "TimeCounter").AddComponent<TimeCounter> ().gameObject.SetActive (false);

			root.gameObject.AddComponent<FTUView> ().balloon = Child (root, "Balloon");
		});
	}
}
