using UnityEngine;

/// <summary>
/// Moves through its child transforms as ordered waypoints, blending between consecutive pairs.
/// </summary>
public class LauncherController : MonoBehaviour {

	// Public parameters
	public float accelerationDuration;
	public float accelerationValue;
    public int takeoffImpulseXMin;
    public int takeoffImpulseXMax;
    public float takeoffImpluseXCoeff;

	// Private parameters
	private Transform[] launchTargets;
	private int launchPhase;
	private float launchTimer;

	private int targets;
	private float factor;

	/// <summary>
	/// Compute key values from start to end before rolling on
	/// </summary>
	private void Awake()
	{
		launchTargets = new Transform[transform.childCount];
		for (int i = 0; i < launchTargets.Length; ++i)
		{
			launchTargets[i] = transform.GetChild(i);
		}
		
		// targets is the last child index. At least two children are needed, since positions read
		// children phase-1 and phase.
		targets = launchTargets.Length - 1;
		
		// Starts on the segment from child 0 to child 1.
		launchPhase = 1;
	}

	/// <summary>
	/// Updates the launch.
	/// </summary>
	/// <returns><c>true</c>, if launch was updated, <c>false</c> otherwise.</returns>
	/// <param name="timer">Timer.</param>
	public bool UpdateLaunch(float timer)
	{
		launchTimer += timer;
		if(launchTimer > accelerationDuration)
		{
			// Clamped so the step per call ramps up to accelerationValue, then stays there.
			// accelerationDuration must be positive.
			launchTimer = accelerationDuration;
		}

		// At full ramp, with accelerationValue 0.1, a segment takes 10 calls.
		factor += accelerationValue * (launchTimer / accelerationDuration);

		if(factor >= 1.0f)
		{
			// Keeps the remainder. At most one segment is advanced per call.
			factor -= 1.0f;
			launchPhase += 1;
		}
		
		// After true, launchPhase points past the last child, so the position and rotation getters
		// must not be called.
		if(launchPhase > targets)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Gets the position of the launch.
	/// </summary>
	/// <returns>The launch position.</returns>
	public Vector3 GetLaunchPosition()
	{
		return Vector3.Lerp(launchTargets[launchPhase - 1].position, launchTargets[launchPhase].position, factor);
	}

	/// <summary>
	/// Gets the rotation of the launch.
	/// </summary>
	/// <returns>The launch position.</returns>
	public Quaternion GetLaunchRotation()
	{
		return Quaternion.Lerp(launchTargets[launchPhase - 1].rotation, launchTargets[launchPhase].rotation, factor);
	}
}
