using UnityEngine;

public static partial class Scenes
{
	static System.Action BuildGame;

	static partial void RegisterFTU ()
	{
		Engine.RegisterScene ("FTUScene", () => {
			BuildGame ();
			Transform root = GameObject.Find ("GameScene").transform;
			root.name = "FTUScene";
			((GameObject)Object.Instantiate (Resources.Load ("Prefabs/Launcher"))).transform.SetParent (root.Find ("Environments"), false);

			// On the context's own object: its FixedUpdate reads the taps before the player's consumes them.
			FTUAnimation animation = root.gameObject.AddComponent<FTUAnimation> ();
			GameObject camera = GameChild (root, "AnimationCamera");
			animation.camAnimation = camera.AddComponent<Camera> ();
			animation.hand = GameChild (camera.transform, "Hand").transform;
			animation.mouse = GameChild (camera.transform, "Mouse").transform;
			animation.contenerPositionHand = GameChild (camera.transform, "HandPositions").transform;
			animation.contenerPositionMouse = GameChild (camera.transform, "MousePositions").transform;
			GameChild (animation.contenerPositionHand, "Start").transform.localPosition = new Vector3 (-2, 0, 0);
			GameChild (animation.contenerPositionHand, "End").transform.localPosition = new Vector3 (2, 0, 0);

			Transform hud = GameChild (GameChild (root, "UI Root").transform, "Camera").transform;
			animation.camHUD = hud.gameObject.AddComponent<Camera> ();
			hud = GameChild (hud, "HUDFTU").transform;
			animation.gauge = GameChild (hud, "Gauge").transform;
			animation.indicator = GameChild (hud, "Indicator").AddComponent<UILabel> ();
			animation.distance = GameChild (hud, "Distance").AddComponent<UILabel> ();
			animation.Bubble = GameChild (hud, "Bubble").transform;
			GameChild (animation.Bubble, "Label").AddComponent<UILabel> ();
			GameChild (hud, "TimeCounter").AddComponent<TimeCounter> ().gameObject.SetActive (false);

			root.gameObject.AddComponent<FTUView> ().balloon = GameChild (root, "Balloon");
		});
	}
}
