/*
 * Spawns a ring of bonus prefabs under the HUD when the player hits Energy or BigEnergy, giving
 * each one a start point beside the player and the gauge thumb as its end. Initialize must run
 * before any collision, since it finds the gauge child and the HUD camera on the parent and
 * subscribes; Clear unsubscribes.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class HUDBonusView : EventView {

	[Inject]
	public IGamePlayer Player { get; set; }

	[Inject]
	public IMovable Movable { get; set; }

	[Inject]
	public IGauge Gauge { get; set; }

	private Camera cameraHUD;
	private Vector2 point;
	private const float rayon = 0.1f;
	private Vector3 endPosition;
	private Transform gauge;
	private const string NAME_GAUGE = "Gauge";

	public void Initialize() {
		gauge = transform.FindChild (NAME_GAUGE);
		cameraHUD = transform.parent.GetComponent<Camera>();
		Player.OnCollision += OnCollision;
	}

	public void OnCollision(ObstacleType obstacle) {
		if (obstacle != ObstacleType.Energy && obstacle != ObstacleType.BigEnergy)
			return;

		// BigEnergy gives 5 pieces 72 degrees apart; Energy gives 3 pieces 120 degrees apart.
		int iterator = 5;
		if (obstacle == ObstacleType.Energy)
			iterator = 3;
		int angleStep = 360 / iterator;
		
		// The player's world position goes through the main camera to screen space, then through
		// the HUD camera back to world space.
		Vector2 position = Camera.main.WorldToScreenPoint (Movable.Position);
		point = cameraHUD.ScreenToWorldPoint (position); 
		endPosition = Gauge.Thumb;
		for (int i = 0; i < iterator; i++) {
			// Each piece is offset on a circle of radius 0.1 around the point, starting at angle
			// 0.
			float wX = Mathf.Cos(angleStep * i * Mathf.PI / 180) * rayon;
			float wY = Mathf.Sin(angleStep * i * Mathf.PI / 180) * rayon;
			Vector2 wPoint = new Vector2 (point.x + wX, point.y + wY);
			GameObject tween = Resources.Load("Prefabs/BonusNGUI") as GameObject;
			GameObject bonus = Instantiate(tween, position, Quaternion.identity) as GameObject;
			bonus.transform.parent = this.transform;
			bonus.transform.localScale = Vector3.one;
			AnimationBonus bScript = bonus.GetComponent<AnimationBonus>();
			bScript.SetPositions(wPoint, endPosition);
			bScript.setGauge(gauge);
		}
	}

	public void Clear() {
		Player.OnCollision -= OnCollision;
	}
}
