/*
 * Detects a swipe across this collider and feeds the result to the player's launch force. Each
 * physics step casts a line from the last to the current cursor world position. The first hit on
 * the named collider calls UpdateLaunchForce(false) and starts a timer. Once the timer passes
 * inputInterval, UpdateLaunchForce(true) is called every step. Releasing the touch, or a cast that
 * hits nothing, resets the timer.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class LaunchCollider : EngineBehaviour {

	private const string NAME_COLLIDER = "LaunchCollider";

	public float inputInterval;
	private float currentInterval;

	private Vector2 startPoint;
	private Vector2 endPoint;

	public float minimumSwipeLength = 0.5f;

	[Inject]
	public IGamePlayer Player {
		get;
		set;
	}

	[Inject]
	public IInputController InputController {
		get;
		set;
	}

	private void FixedUpdate () {

		RaycastHit2D hit = Physics2D.Linecast (InputController.GetOldCursorWorldPosition(), InputController.GetCurrentCursorWorldPosition ());

		if (InputController.IsTouching) {

			// Returning early here also skips the reset below, so a short move keeps the timer
			// unchanged.
			if (minimumSwipeLength != 0 && (InputController.GetCurrentCursorWorldPosition() - InputController.GetOldCursorWorldPosition()).magnitude < minimumSwipeLength)
					return;

			if (currentInterval == 0) {
				if(hit.collider != null) {
					// Matched by GameObject name, so the collider object must keep this exact
					// name.
					if(hit.collider.name == NAME_COLLIDER) {
						Player.UpdateLaunchForce(false);
						currentInterval += Time.deltaTime;
					}
				}
			}
			else {
				currentInterval += Time.deltaTime;
			}
		} else {
			currentInterval = 0;
		}

		if(hit.collider == null) {
			currentInterval = 0;
		}

		if (currentInterval > inputInterval) {
			Player.UpdateLaunchForce(true);
		}
	}
}
