using UnityEngine;
using strange.extensions.injector.api;

/// <summary>
/// Controls the rain in a level.
/// </summary>
public class RainController : EngineBehaviour {

    /// <summary>
	/// The name of the rain system in prefab
	/// </summary>
    const string SYSTEM_RAIN = "RainFallSystem";

    /// <summary>
    /// The name of the sorting layer used to display the rain prefab
    /// </summary>
    const string LAYER_METEO = "Meteo";

    /// <summary>
    /// The name of the tag of sky object
    /// </summary>
    const string TAG_SKY = "Sky";

    /// <summary>
    /// The next occurrence
    /// </summary>
    float nextOccurrence;

    /// <summary>
    /// The braking
    /// </summary>
    public Vector2 braking;

    /// <summary>
    /// The transition duration
    /// </summary>
    public float transitionDuration;

    /// <summary>
    /// The current duration
    /// </summary>
    float currentDuration;

    /// <summary>
    /// The max weight of ballast
    /// </summary>
    public float maxBallastWeight;

    /// <summary>
    /// The duration of the ballast takes to reach its max weight
    /// </summary>
	public float maxBallastDuration;

    /// <summary>
    /// The current duration
    /// </summary>
    float currentBallastDuration;

    /// <summary>
    /// if the rain is currently active or not
    /// </summary>
    bool isActive;

    /// <summary>
    /// The random offset for rain appearance.
    /// </summary> 
    public float offset = 5f;
    
    /// <summary>
    /// The interval of time between occurrence of the rain
    /// </summary>
    public float occurrenceInterval = 50f;
    
    /// <summary>
    /// The percent of occurrence of the rain
    /// </summary>
    public float occurrencePercentage = 1f;
    
    /// <summary>
    /// The sky color when raining
    /// </summary>
    public Color32 skyColor = new Color32(146, 226, 234, 255);
    
    /// <summary>
    /// The background color when raining
    /// </summary>
    public Color32 backgroundColor = new Color32(47, 181, 210, 5);
    
    /// <summary>
    /// The particle emitter for the rain
    /// </summary>
    private ParticleEmitter emitter;
    
    /// <summary>
    /// The level's camera
    /// </summary>
    private new Camera camera;
    
    /// <summary>
    /// sky object renderer
    /// </summary>
    private SpriteRenderer skyRenderer;

    /// <summary>
    /// The original color of the sky object
    /// </summary>
    private new Color32 originalSkyColor;

    /// <summary>
    /// The original color of the background
    /// </summary>
    private new Color32 originalBackgroundColor;

    /// <summary>
    /// Gets or sets the transform.
    /// </summary>
    /// <value>The transform.</value>
    private Transform Transform { get; set; }

    /// <summary>
    /// The movable entity the rain follows.
    /// </summary>
    [Inject]
    public IMovable Movable { get; set; }

    /// <summary>
    /// Occurs when start
    /// </summary>
    protected new void Start()
    {
        // Default start
        base.Start();

        Transform = GetComponent<Transform>();

        // Add the rain emitter
        Transform rain = transform.FindChild( SYSTEM_RAIN );
        // Requires a child named RainFallSystem with a ParticleEmitter and a ParticleRenderer.
        emitter = rain.GetComponent<ParticleEmitter>();

        ParticleRenderer renderer = rain.GetComponent<ParticleRenderer>();
        renderer.sortingLayerName = LAYER_METEO;
        
        // Backup original background color
        camera = Camera.main;
        // Captured before any rain tint, so fading back returns to the scene's own colours.
        originalBackgroundColor = camera.backgroundColor;
        
        // Backup original sky color
        skyRenderer = GameObject.FindGameObjectWithTag(TAG_SKY).GetComponent<SpriteRenderer>();
        originalSkyColor = skyRenderer.color;
    }
    
    /// <summary>
    /// Occurs at each frame
    /// </summary>
    void FixedUpdate()
    {
        Transform.position = Movable.Position;

        // One roll per occurrenceInterval along x, shifted by offset. With 0, 5 and 50, rolls
        // happen past x 5, 55, 105 and so on. Only one interval is consumed per step.
        if (Movable.Position.x > nextOccurrence + offset)
        {
            nextOccurrence += occurrenceInterval;

            bool previousActive = isActive;

            // Will the rain be active ?
            isActive = Random.Range( 0f, 1f ) < occurrencePercentage;

            // Set the active state of the emitter, accordingly
            emitter.emit = isActive;

            // The colour fade restarts only when the state changes. A repeated state keeps its
            // finished colours.
            if ( isActive != previousActive )
            {
                currentDuration = 0f;
            }

            if ( !isActive)
            {
                // The ballast is removed at once when rain stops, and the next rain ramps it up
                // from zero.
                Movable.Ballast = 0f;
                currentBallastDuration = 0f;
            }
        }

        if ( isActive )
        {
            if ( currentBallastDuration < maxBallastDuration )
            {
                // The ballast only builds up while the movable goes forward.
                if ( Movable.Velocity.x > 0 )
                {
                    currentBallastDuration += Time.deltaTime;
                    // t reaches 1 when currentBallastDuration reaches maxBallastDuration, so the
                    // weight ends exactly at maxBallastWeight.
                    Movable.Ballast = Mathf.Lerp( Movable.Ballast, maxBallastWeight, currentBallastDuration / maxBallastDuration );
                }
            }

            // Applied every fixed step while raining, on top of the ballast.
            Movable.ApplyObstacleBraking( braking );
        }

        // Lerping from the current colour with t rising to 1 lands exactly on the target after
        // transitionDuration. In FixedUpdate, Time.deltaTime is the fixed timestep.
        if ( currentDuration < transitionDuration )
        {
            currentDuration += Time.deltaTime;

            // Set amongst backgroundColor and originalBackgroundColor, depending if
            // the rain is active or not
            camera.backgroundColor = Color.Lerp( camera.backgroundColor, isActive ? backgroundColor : originalBackgroundColor, currentDuration / transitionDuration );

            // Set amongst skyColor and originalSkyColor, depending if the rain is actibe or not
            skyRenderer.color = Color.Lerp( skyRenderer.color, isActive ? skyColor : originalSkyColor, currentDuration / transitionDuration );
        }
    }
}
