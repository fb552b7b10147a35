using UnityEngine;

/// <summary>
/// Nightmare Controler.
/// </summary>
public class NightmareController : EngineBehaviour
{
	/// <summary>
	/// Current player lives.
	/// </summary>
	public int currentLives;
	
	/// <summary>
	/// The current distance between the player and the nightmare.
	/// </summary>
	private float currentDistance;

	/// <summary>
	/// The maximum lives.
	/// </summary>
	public int maxLives = 10;

	/// <summary>
	/// The distance of the nightmare from the player at maximum lives.
	/// </summary>
	public float maxDistance = 5f;
	
	/// <summary>
	/// Whether the nightmare should be in activate playing when playing has started.
	/// </summary>
	public bool activateOnLaunch = true;
	
	/// <summary>
	/// Activate the nightmare.
	/// </summary>
	public bool isActive;
	
	/// <summary>
	/// Time desactivate the nightmare.
	/// </summary>
	public float timer;

	/// <summary>
	/// The current timer value.
	/// </summary>
	private float currentTimer;
	
	/// <summary>
	/// The initial offset position of the nightmare.
	/// </summary>
	public float initialOffset = -20;

	/// <summary>
	/// The current X position of the nightmare.
	/// </summary>
	private float currentOffset;

	/// <summary>
	/// The speed at which the nightmare appears at the start of the race.
	/// </summary>
	public float appearanceSpeed = 0.01f;

	/// <summary>
	/// The linear speed of the lerp of the nightmare's catching up at the player.
	/// </summary>
	public float catchUpSpeed = 0.25f;

	/// <summary>
	/// Whether to use the alarm prefab to wake the player up when it catches him.
	/// </summary>
	public bool useAlarm = true;

	/// <summary>
	/// The Dragon bones sprite sheet animation component.
	/// </summary>
	DBSprite db;
	
	/// <summary>
	/// Timer Label.
	/// </summary>
	UILabel timerLabel;
	
	/// <summary>
	/// Ui Panel.
	/// </summary>
	GameObject uiPanel;

	#region PROPERTIES

	[Inject]
	public IMovable Movable { get; set; }

	[Inject]
	public IGamePlayer Player { get; set; }

	[Inject]
	public IPlayerData Data { get; set; }
	
	[Inject]
	public ISoundManager Sound { get; set; }

	private Transform Transform { get; set; }

	/// <summary>
	/// Whether the nightmare has caught the player
	/// </summary>
	public bool hasCaughtPlayer;

	/// <summary>
	/// The name of the idle animation.
	/// </summary>
	const string ANIM_IDLE = "boucle";

	/// <summary>
	/// The name of the catch animation.
	/// </summary>
	const string ANIM_CATCH = "end";

	/// <summary>
	/// The name of the UI Panel Gameobject.
	/// </summary>
	const string PANEL_UI = "UI";

	/// <summary>
	/// The name of the UI Clock Sprite.
	/// </summary>
	const string SPRITE_CLOCK = "ClockSprite";

	/// <summary>
	/// The name of the UI Timer Label.
	/// </summary>
	const string LABEL_TIMER = "TimerLabel";

	/// <summary>
	/// The name of the alarm prefab.
	/// </summary>
	const string PREFAB_ALARM = "Alarm";

	#endregion PROPERTIES

	#region METHODS

	/// <summary>
	/// UNITY MESSAGE: Unity Start.
	/// </summary>
	protected override void Start ()
	{
		base.Start ();
		
		// Get Ui Panel Gameobject.
		uiPanel = transform.parent.FindChild(PANEL_UI).gameObject;
		
		// Activate or deactivate UI Panel.
		uiPanel.SetActive(timer != 0);
		
		// Get child
		Transform clockTransform = uiPanel.transform.FindChild(SPRITE_CLOCK).transform;
		
		// Set Label.
		timerLabel = clockTransform.FindChild(LABEL_TIMER).GetComponent<UILabel>();
		timerLabel.text = timer.ToString("00");
		
		// Set the idle animation.
		db = GetComponent<DBSprite>();
		db.PlayAnimation(ANIM_IDLE, true);

		transform.GetChild(0).gameObject.layer = gameObject.layer;

		Transform = GetComponent<Transform>();

		// Set the initial position.
		Vector3 initialTranslation = Movable.Position - new Vector3(maxDistance, 0, 0);
		Transform.position = new Vector3(initialTranslation.x, Transform.position.y, Transform.position.z);

		// Initialize the player events.
		Player.OnLaunch += OnPlayerLaunch;
		Player.OnBoost += OnPlayerBoost;
		Player.OnCollision += OnPlayerCollision;
		Player.OnStop += OnPlayerStop;

		// Set the current distance.
		currentDistance = maxDistance;

		// Set the current offset.
		currentOffset = initialOffset;
		
		Sound.PlayNightmare();
	}
	
	#region PLAYER EVENTS METHOD

	/// <summary>
	/// Methods called when the race begins.
	/// </summary>
	private void OnPlayerLaunch()
	{
		if (activateOnLaunch)
		{
			isActive = true;
		}
	}

	/// <summary>
	/// Methods called when the race ends.
	/// </summary>
	private void OnPlayerStop()
	{
		// When the player passes the end
		// Set the lives to 0 so the nightmare won't play the catch animation.
		currentLives = 0;
	}

	/// <summary>
	/// Methods called when the player boosts.
	/// </summary>
	private void OnPlayerBoost()
	{
		if (currentLives < maxLives && currentLives != 0 && Data.CurrentStateFTU > FTUState.IntroCollectibles)
		{
			currentLives++;
		}
	}

	/// <summary>
	/// Methods called when the player collides.
	/// </summary>
	/// <param name="obstacleType">Obstacle type.</param>
	private void OnPlayerCollision(ObstacleType obstacleType)
	{
		if (obstacleType == ObstacleType.Malus && currentLives > 0)
		{
			currentLives--;
		}
	}

	#endregion PLAYER EVENTS METHOD

	/// <summary>
    /// UNITY MESSAGE: Unity FixedUpdate.
    /// Nightmare position and state update.
    /// </summary>
	private void FixedUpdate()
	{
		uiPanel.SetActive(currentTimer < timer);

		// If the nightmare is activated.
		if (isActive && !hasCaughtPlayer)
		{
			// Countdown before the nightmare stops.
			if(timer != 0)
			{
				if(timer > currentTimer)
				{
					currentTimer += Time.deltaTime;
					timerLabel.text = ((int)(timer-currentTimer)).ToString("00");
				}
				else
				{
					isActive = false;
					currentLives = maxLives;
					uiPanel.SetActive(false);
					Sound.StopNightmare();
				}
			}
			// If the nightmare is catching the player.
			if (currentLives == 0)
			{
				if ((timer > 0 && currentTimer < timer) || timer == 0 )
				{
					Player.HasBeenCaught = true;
					// Play the catching animation.
					db.PlayAnimation(ANIM_CATCH, false);
					hasCaughtPlayer = true;

					if (useAlarm)
					{
						// Instantiate the alarm prefab.
						Instantiate(Resources.Load("Prefabs/" + PREFAB_ALARM), Vector3.zero, Quaternion.identity);
					}
				}
			}
		}

		// Update the nightmare's distance.
		currentDistance = Mathf.Lerp(currentDistance, currentLives * maxDistance / maxLives, catchUpSpeed);
		currentOffset = Mathf.Lerp(currentOffset, isActive ? -currentDistance : initialOffset, appearanceSpeed);

		// Assign the new position.
		Transform.localPosition = new Vector3(currentOffset, Transform.localPosition.y, 1f);

		// Force the same rotation.
		Transform.rotation = Quaternion.identity;
	}
	#endregion
}
