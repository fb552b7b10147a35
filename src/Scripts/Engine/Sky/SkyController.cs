using UnityEngine;

public class SkyController : EngineBehaviour, ISkyController {
    #region Constants

    /// <summary>
    /// Name of the unity tag to identify the sky object
    /// </summary>
    private const string TAG_SKY = "Sky";

    #endregion

    /// <summary>
    /// Current transition progress
    /// </summary>
    private float currentDuration;

    /// <summary>
    /// Is Rainning or not
    /// </summary>
    private bool isRainning;

    #region Dependencies

    [Inject] public IMovable Move { get; set; }

    #endregion

    #region Public fields

    /// <summary>
    /// Maximum top bound of the sky
    /// </summary>
    public float topMax;

    /// <summary>
    /// Minimum top bound of the sky
    /// </summary>
    public float topMin;

    /// <summary>
    /// Sky color
    /// </summary>
    public Color32 skyColor;

    /// <summary>
    /// Background color
    /// </summary>
    public Color32 backgroundColor;

    /// <summary>
    /// Duration of the transition between sunny and rain
    /// </summary>
    public float transitionDuration = 1.0f;

    #endregion


    #region Private fields

    /// <summary>
    /// Reference to the world camera
    /// </summary>
    Camera camera;

    /// <summary>
    /// Reference to the sky renderer
    /// </summary>
    SpriteRenderer skyRenderer;

    /// <summary>
    /// Original sky color
    /// </summary>
    Color32 originalSkyColor;

    /// <summary>
    /// Original background color
    /// </summary>
    Color32 originalBackgroundColor;

    /// <summary>
    /// Sky color on rain
    /// </summary>
    Color32 skyColorBadWeather;

    /// <summary>
    /// Background color on rain
    /// </summary>
    Color32 backgroundColorBadWeather;

    #endregion

    #region EngineBehaviour's Start method

    /// <summary>
    /// Initialization method
    /// </summary>
    private void Start() {
        base.Start();

        camera = Camera.main;
        originalBackgroundColor = camera.backgroundColor;

        skyRenderer = GameObject.FindGameObjectWithTag(TAG_SKY).GetComponent<SpriteRenderer>();
        originalSkyColor = skyRenderer.color;

        currentDuration = 0;
    }

    #endregion

    #region Color settings methods

    /// <summary>
    /// Sets the rain colors with the specified arguments
    /// </summary>
    /// <param name="sky">Sky color</param>
    /// <param name="background">Background color</param>
    public void SetColors(Color32 sky, Color32 background) {
        skyColorBadWeather = sky;
        backgroundColorBadWeather = background;
    }

    #endregion
    #region EngineBehaviour's Update method

    /// <summary>
    /// Updates the sky gradient color, according to the player position
    /// </summary>
    public void Update() {
        float ratio = (Move.Position.y - topMin) / (topMax - topMin);

        if(isRainning) {
            currentDuration += Time.deltaTime;
        } else {
            currentDuration -= Time.deltaTime;
        }
        currentDuration = currentDuration > transitionDuration ? transitionDuration : currentDuration < 0 ? 0 : currentDuration;

        // Camera's background transition
        camera.backgroundColor = Color.Lerp(originalBackgroundColor, backgroundColorBadWeather, currentDuration / transitionDuration);

        // Sky sprite's transition
        skyRenderer.color = Color.Lerp(originalSkyColor, skyColorBadWeather, currentDuration / transitionDuration);
    }

    /// <summary>
    /// Starts the rain.
    /// </summary>
    public void RainStart() {
        isRainning = true;
    }

    /// <summary>
    /// Stops the rain.
    /// </summary>
    public void RainStop() {
        isRainning = false;
    }

    #endregion
}
