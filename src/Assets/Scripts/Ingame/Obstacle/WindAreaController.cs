/*
 * Defines a rectangular wind zone bounded by four marker objects. While the movable is inside and
 * moving faster than minSpeed, it is braked. Each tickInterval seconds spent inside removes one
 * from the "birds" counter. The zone also runs a pooled sprite effect: Start reads the bounds,
 * then Initialize creates leafCount leaves and effectCount effects as children. Update moves them
 * left a fixed step per frame and respawns each at a random spot when it leaves the x range or its
 * life runs out. Bounds are read once in Start, so moving the markers later has no effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindAreaController : EngineBehaviour {

    public GameObject startObject;
    public GameObject endObject;

    public GameObject upObject;
    public GameObject downObject;

    public float minSpeed;
    public Vector2 windForce;
    public float tickInterval;

    private float startPosition;
    private float endPosition;

    private float upPosition;
    private float downPosition;

	private float timer;

    public bool isActiveLimitY;

	public Sprite leafSprite;
	public Sprite effectSprite;

	public float minParticleLifeTime = 0.5f;
	public float maxParticleLifeTime = 2f;
	public float minLeafScale = 0.5f;
	public float maxLeafScale = 1.5f;
	public float leafCount = 15f;
	public float effectCount = 30f;
	public float leafSpeed = -0.1f;
	public float effectSpeed = -0.5f;

	private List<ParticleData> leaves;
	private List<ParticleData> effects;

	/// <summary>
	/// Pairs a particle's transform and renderer with its remaining life. startingLife is kept so
	/// the fade can be computed.
	/// </summary>
	class ParticleData {
		private float startingLife;
		
		public ParticleData(float life, Transform transform, SpriteRenderer renderer) {
			Transform = transform;
			Renderer = renderer;
			Life = life;
			startingLife = life;
		}

		public Transform Transform {
			get;
			set;
		}

		private SpriteRenderer Renderer {
			get;
			set;
		}

		public float Life {
			get;
			set;
		}

		public void UpdateLife(float deltaTime) {
			// Clamps life at zero so the fade never goes past its end.
			Life = Life - deltaTime < 0f ? 0f : Life - deltaTime;
			// Alpha follows a sine over the lifetime: 0 at spawn, 255 at half life, 0 at death;
			// with startingLife 2 and Life 1, sin(π/2) gives 255.
			byte alpha = (byte) (Mathf.Sin((1-Life/startingLife)*Mathf.PI)*255);
			Renderer.color = new Color32 (255, 255, 255, alpha);
		}

		/// <summary>
		/// Does not touch the colour; the next UpdateLife sets it from the new life.
		/// </summary>
		public void Reset(float life, float x, float y, float scale) {
			Life = life;
			startingLife = life;
			Transform.position = new Vector3(x, y, 0);
			Transform.localScale = new Vector3(scale, scale, scale);
		}
	}

	[Inject]
	public IMovable Movable {
		get;
		set;
	}

	[Inject]
	public IPlayerData Data {
		get;
		set;
	}

	protected override void Start () {
		base.Start ();

		startPosition = startObject.transform.position.x;
		endPosition = endObject.transform.position.x;
		upPosition = upObject.transform.position.y;
		downPosition = downObject.transform.position.y;
		leaves = new List<ParticleData>();
		effects = new List<ParticleData>();
		Initialize();
	}

	private void Initialize() {
		// leafCount is a float, so a fractional value like 15.5 yields 16 leaves.
		for (int i=0; i<leafCount; ++i) {
			GameObject go = new GameObject("Leaf", typeof(SpriteRenderer));
			go.GetComponent<SpriteRenderer>().sprite = leafSprite;
			go.transform.parent = transform;
			// Initial scale stays 1 until the leaf's first Reset picks a random scale.
			go.transform.position = new Vector3(Random.Range(startPosition, endPosition), Random.Range(downPosition, upPosition), 0); 
			leaves.Add(new ParticleData(Random.Range(minParticleLifeTime, maxParticleLifeTime), go.transform, go.GetComponent<SpriteRenderer>()));
		}

		for (int i=0; i<effectCount; ++i) {
			GameObject go = new GameObject("Effect", typeof(SpriteRenderer));
			go.GetComponent<SpriteRenderer>().sprite = effectSprite;
			go.transform.parent = transform;
			go.transform.position = new Vector3(Random.Range(startPosition, endPosition), Random.Range(downPosition, upPosition), 0); 
			effects.Add(new ParticleData(Random.Range(minParticleLifeTime, maxParticleLifeTime), go.transform, go.GetComponent<SpriteRenderer>()));
		}
	}

	private void Update() {
		for (int i=0; i<leaves.Count; ++i) {
			if (leaves[i].Transform.position.x < startPosition || leaves[i].Transform.position.x > endPosition || leaves[i].Life <= 0f) {
				leaves[i].Transform.position = new Vector3();
				leaves[i].Reset(Random.Range(minParticleLifeTime, maxParticleLifeTime), Random.Range(startPosition, endPosition), Random.Range(downPosition, upPosition), Random.Range(minLeafScale, maxLeafScale));
			} else {
				// Moves a fixed distance per frame, not scaled by deltaTime, so drift speed
				// follows the frame rate.
				leaves[i].Transform.position += new Vector3(leafSpeed, 0, 0);
			}

			// Adds a random 1 to 10 degree spin every frame.
			leaves[i].Transform.Rotate(0, 0, Random.Range (1f, 10f));
			leaves[i].UpdateLife(Time.deltaTime);
		}

		for (int i=0; i<effects.Count; ++i) {
			if (effects[i].Transform.position.x < startPosition || effects[i].Transform.position.x > endPosition || effects[i].Life <= 0f) {
				// Effects always respawn at scale 1, unlike leaves.
				effects[i].Reset(Random.Range(minParticleLifeTime, maxParticleLifeTime), Random.Range(startPosition, endPosition), Random.Range (downPosition, upPosition), 1);
			} else {
				effects[i].Transform.position += new Vector3(effectSpeed, 0, 0);
			}

			effects[i].UpdateLife(Time.deltaTime);
		}
	}

    private void FixedUpdate() {
        // Strict comparisons, so a position exactly on a boundary counts as outside.
        if (Movable.Position.x > startPosition && Movable.Position.x < endPosition && Movable.Position.y > downPosition && Movable.Position.y < upPosition) {

            // Braking stops once horizontal velocity is at or below minSpeed.
            if (Movable.Velocity.x > minSpeed) {
                Movable.ApplyObstacleBraking(windForce);
            }

            if(Data.GetCounter("birds") > 0) {
                // The timer is not reset on leaving the zone, so time accumulates across visits.
                // With tickInterval 1 and a 0.02 fixed step, the counter drops after 51 steps
                // inside.
                timer += Time.deltaTime;
                if (timer > tickInterval) {
                    // Resetting to 0 drops any excess over tickInterval.
                    timer = 0;
                    Data.AddCounter("birds", -1);
                }
            }
        }
    }

}
