using System;
using UnityEngine;
using strange.extensions.mediation.impl;

/// <summary>
/// Controls the activation of the daily nightmare level.
/// </summary>
public class DailyChallengeController : EventView {

    /// <summary>
    /// Name of the tag used to identify the level container
    /// </summary>
    const string TAG_LEVELCONTAINER = "LevelContainer";

    /// <summary>
    /// Determines whether nightmares can be displayed or not
    /// </summary>
    public bool isNightmareEnabled = true;

    /// <summary>
    /// The minimum level of the nightmare
    /// </summary>
    public int minNightmareLevel = 3;

    /// <summary>
    /// The nightmare level identifier.
    /// </summary>
    private int nightmareLevelId;

    /// <summary>
    /// Gets or sets the player data.
    /// </summary>
    /// <value>The player data.</value>
    [Inject]
    public IPlayerData PlayerData { get; set; }

    /// <summary>
    /// Gets or sets the nightmare data.
    /// </summary>
    /// <value>The nightmare data.</value>
    [Inject]
    public INightmareData NightmareData { get; set; }

    /// <summary>
    /// Gets or sets the level list.
    /// </summary>
    /// <value>The level list.</value>
    [Inject]
    public ILevelList LevelList { get; set; }

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    public void Initialize()
    {
        // The inspector value is kept unless nightmare data has been filled.
        isNightmareEnabled = NightmareData.IsFilled ? NightmareData.IsEnabled : isNightmareEnabled;
        // Must be paired with Clear, or this view keeps receiving star changes.
        PlayerData.OnStarsChanged += this.ActivateNightmare;
    }

    /// <summary>
    /// Activates the nightmare level, if it needs to.
    /// </summary>
    public void ActivateNightmare()
    {
        if (!isNightmareEnabled)
        {
            return;
        }

        // Retrieve the nightmare identifier
        if (nightmareLevelId != 0)
        {
            // A non-zero cached id is the source of truth and is written back. A zero cache is
            // loaded from player data instead.
            PlayerData.CurrentNightmareLevelId = nightmareLevelId;
        }
        else
        {
            nightmareLevelId = PlayerData.CurrentNightmareLevelId;
        }

        // Time left until the next reset
        float timeLeft = NightmareData.GetTimeUntilNextReset(PlayerData.LastNightmareReset);

        // A new level is chosen only once the reset time has passed and no nightmare level is
        // current.
        if (timeLeft < 0 && PlayerData.CurrentNightmareLevelId == 0)
        {

            // Sizes the redZone
            int redZone = 0;
            bool firstZone = true;

            // Counts leading levels whose star requirement is met, stopping after the first one
            // with no stars earned; that one is still counted. If levels 1-3 have stars and level
            // 4 has none, redZone ends at 4.
            while (redZone < LevelList.Count && LevelList[redZone].Stars <= PlayerData.Stars && firstZone)
            {
                firstZone = PlayerData.GetLevelStars(redZone + 1) > 0;
                redZone++;
            }

            // Too few reachable levels means no nightmare this time; nothing is displayed.
            if (redZone >= minNightmareLevel)
            {
                // Choose a feasible level
                nightmareLevelId = UnityEngine.Random.Range(1, redZone);
                PlayerData.CurrentNightmareLevelId = nightmareLevelId;
                PlayerData.LastNightmareReset = DateTime.UtcNow;
                // Recomputed from the new reset time so the cloud shows the fresh countdown.
                timeLeft = NightmareData.GetTimeUntilNextReset(PlayerData.LastNightmareReset);
                dispatcher.Dispatch(DataEvents.NightmareRenewed);
            }
            else
            {
                // Sorry no more feasible level
                return;
            }
        }

        GameObject go = GameObject.FindGameObjectWithTag(TAG_LEVELCONTAINER);

        // Without a level container in the scene, the data above is still updated but nothing is
        // shown.
        if (go != null)
        {
            // Enable it
            Transform levelContainer = GameObject.FindGameObjectWithTag(TAG_LEVELCONTAINER).transform;

            for (int i = 0; i < levelContainer.childCount; i++)
            {
                MenuCloudView controller = levelContainer.GetChild(i).GetComponent<MenuCloudView>();

                // Only the first cloud with the matching id is enabled.
                if (controller != null && controller.id == PlayerData.CurrentNightmareLevelId)
                {
                    controller.EnableNightmare(timeLeft);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Clear this instance.
    /// </summary>
	public void Clear()
	{
		PlayerData.OnStarsChanged -= this.ActivateNightmare;
	}
}
