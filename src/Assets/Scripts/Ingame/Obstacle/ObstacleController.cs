/*
 * Holds per-obstacle tuning values. On the OnCollisionEnd message, it releases the obstacle
 * through its ElementController or, if there is none, deactivates the GameObject. It then
 * re-enables the collider and sends OnRelease.
 */
using UnityEngine;

public class ObstacleController : MonoBehaviour {

    public Vector2 onCollisionBraking;
    public Vector2 onCollisionImpulse;
    public float gaugeDisableDuration;
    public float gaugeDelta;

    public int nbShake;
	public float amplitudeShake;
	public float timeShake;

	public bool hideObstacle = true;

	public int collectiblesDelta;

    private ElementController ElementController;

    private void Awake() {
        ElementController = GetComponent<ElementController>();
    }

    private void OnCollisionEnd() {
        if (hideObstacle) {
            if (ElementController != null) {
                ElementController.Release();
            } else {
                // hideObstacle is true in this branch, so this always deactivates.
                gameObject.SetActive(!hideObstacle);
            }
        }
    // Runs whether or not the obstacle was hidden, so a reused obstacle can collide again.
    collider2D.enabled = true;
    SendMessage("OnRelease", SendMessageOptions.DontRequireReceiver);
    }
}
