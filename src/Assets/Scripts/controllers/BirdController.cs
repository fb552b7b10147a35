using UnityEngine;
using System.Collections;
using strange.extensions.injector.api;

/// <summary>
/// Bird controller.
/// </summary>
public class BirdController : EngineBehaviour {

	public float oscillationSpeed;
	public float oscillationHeight;
	public float positionFirstBird;
	public float distanceBetweenBird;

    /// <summary>
    /// bird's current rank
    /// </summary>
	public int Rank { get; set; }

    /// <summary>
    /// check if the bird is dead ( is falling )
    /// </summary>
	private bool isDead;
	
    /// <summary>
    /// global trigonometrique value ( for PI )
    /// </summary>
	private float cosBird;

    /// <summary>
    /// magnitude of the bird
    /// </summary>
    private float magnitude;

    /// <summary>
    /// bird transform
    /// </summary>
    private Transform Transform { get; set; }

    /// <summary>
    /// element controller
    /// </summary>
    private ElementController ElementController { get; set; }

    /// <summary>
    /// Represents a movable entity widhin the level.
    /// </summary>
    [Inject]
    public IMovable Movable { get; set; }

    /// <summary>
    /// Plaayer's data
    /// </summary>
    [Inject]
    public IPlayerData Data { get; set; }

	/// <summary>
	/// Occurs when start
	/// </summary>
	protected override void Start()
	{
        base.Start();

		Transform = GetComponent<Transform>();
		ElementController = GetComponent<ElementController> ();
		
		// Random whole-number phase from 0 to 99 steps, so birds spawned together do not bob in
		// sync.
		cosBird = Random.Range(0, 100) * oscillationSpeed;

	}
	
	/// <summary>
	/// Occurs at each frame
	/// </summary>
	protected void FixedUpdate()
	{
		// Rank 0 never follows. Once isDead is set this block is skipped, so FlyOffScreen is
		// started only once.
		if (Rank > 0 && !isDead)
		{
			// Disable wire controller for bird
			ElementController.enabled = false;

            // Smooths the follow speed toward the movable's magnitude instead of jumping to it.
            magnitude = Mathf.Lerp( magnitude, Movable.Magnitude, Time.deltaTime );

			// Places the bird behind the movable, opposite its velocity. With distanceBetweenBird
			// 1, positionFirstBird 0.5 and Rank 2, it sits 2 units back. A zero velocity
			// normalizes to zero, so the target becomes the movable's own position.
			Vector3 toward = Movable.Position - Vector3.Normalize(Movable.Velocity) * ( distanceBetweenBird + positionFirstBird * Rank );
			toward.y += Mathf.Cos(cosBird) * oscillationHeight ;
			// Mathf.Lerp clamps t to 0..1, so once distanceBetweenBird * Rank reaches 1 the height
			// snaps straight to the target.
			toward.y = Mathf.Lerp(Transform.position.y, toward.y, distanceBetweenBird * Rank);
			
			cosBird += oscillationSpeed;
			// magnitude is the largest distance moved per fixed step.
			Transform.position = Vector3.MoveTowards( Transform.position, toward, magnitude);
            // A bird whose rank exceeds the current "birds" counter is dropped from the flock.
            if (Rank > Data.GetCounter("birds"))
			{
				isDead = true;
			}

			if (isDead)
			{
				StartCoroutine( FlyOffScreen( Transform, 50 ) );
			}
		}
	}

	/// <summary>
	/// Coroutine the specified target and speed.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="speed">Speed.</param>
	private IEnumerator FlyOffScreen(Transform target, int speed = 50)
	{

        Rect cameraRect = CameraUtils.GetCameraRect( Camera.main );
        // Doubles the width and height around the same centre, so the bird is destroyed only well
        // past the visible edge. A rect 10 wide at x 0 becomes 20 wide at x -5.
        cameraRect = new Rect( cameraRect.x - cameraRect.width / 2f, cameraRect.y - cameraRect.height / 2f, cameraRect.width * 2f, cameraRect.height * 2f );

        // The per-step offset is fixed once at 1.2 times the movable's velocity. Its y is made
        // positive, so the bird always climbs.
        Vector2 speedBird = new Vector2(Movable.Velocity.x * 1.2f * Time.deltaTime, Mathf.Abs(Movable.Velocity.y) * 1.2f * Time.deltaTime);
		if(Movable.IsStopped)
		{
			// A stopped movable gives no speed, so a fixed offset makes sure the bird still
			// leaves.
			speedBird = new Vector2 (0.3f , 0.3f);
		}

        // As long as the bird is within the screen
        while ( cameraRect.Contains( target.position ) )
        {

            // Recomputed each step because the camera keeps moving.
            cameraRect = CameraUtils.GetCameraRect( Camera.main );
            cameraRect = new Rect( cameraRect.x - cameraRect.width / 2f, cameraRect.y - cameraRect.height / 2f, cameraRect.width * 2f, cameraRect.height * 2f );

			target.position = new Vector3(target.position.x + speedBird.x, target.position.y + speedBird.y, target.position.z);
	
			yield return new WaitForFixedUpdate();

		}
        DestroyObject( gameObject );
	}
}
