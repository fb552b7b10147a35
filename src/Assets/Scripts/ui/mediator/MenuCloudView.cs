/*
 * Shows one level's cloud on the level-select menu: star slots, id label, padlock, gate sprite,
 * friend picture, and optional nightmare and unlock-gate overlays. Initialize must run first. It
 * resolves the level's LevelConfig and child objects, then calls UpdateStars and
 * RefreshUserPicture. UpdateStars stops any running pulse and hides every sprite. It then picks
 * what to show from GetCloudState, and pulses the cloud if it is the first level without stars.
 * OnClick uses the same state to open the unlock popup or to fill LevelData and launch the
 * challenge popup. EnableNightmare hides the normal cloud, and its flag is passed to LevelData on
 * click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using strange.extensions.mediation.impl;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Branono.Services;

/// <summary>
/// Menu cloud view.
/// 
/// Displays cloud, gate and the stars of every level.
/// </summary>
public class MenuCloudView : EventView
{
	/// <summary>
	/// Subscribers receive the cloud's local x position when UpdateStars starts this cloud pulsing;
	/// the null check before raising allows having no subscribers.
	/// </summary>
	public delegate void CloudSelectEventHandler(float offset);
	public event CloudSelectEventHandler OnCloudSelect;
    /// <summary>
    /// Injected Level List instance
    /// </summary>
    [Inject]
    public ILevelList LevelList { get; set; }

    /// <summary>
    /// Injected Player data.
    /// </summary>
    [Inject]
    public IPlayerData PlayerData { get; set; }

    /// <summary>
    /// Injected Level data.
    /// </summary>
    [Inject]
    public ILevelData LevelData { get; set; }

    /// <summary>
    /// Injected Sound manager instance
    /// </summary>
    [Inject]
    public ISoundManager Sound { get; set; }

    /// <summary>
    /// Injected Nightmare data.
    /// </summary>
    [Inject]
    public INightmareData Nightmare { get; set; }

    /// <summary>
    /// Injected FriendList.
    /// </summary>
    [Inject]
    public IFriendList FriendList { get; set; }

    /// <summary>
    /// Injected Facebook adapter.
    /// </summary>
    [Inject]
    public IFacebookAdapter FacebookAdapter { get; set; }
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="MenuCloudView"/> is pulsing, or not.
	/// </summary>
	/// <value>true if is pulsing; otherwise, false.</value>
	public bool IsPulsing {get; private set;}
	
    /// <summary>
    /// Names of child objects looked up by Initialize and EnableNightmare. Transform.Find returns
    /// null for a missing name, so renaming a child in the hierarchy makes the next member access
    /// throw.
    /// </summary>
    private const string GROUP_NIGHTMARE = "Nightmare";
    private const string GROUP_CLOUD = "Cloud";
    private const string GROUP_UNLOCK_GATE = "UnlockGate";
    private const string SPRITE_UGATE_STAR_LEFT = "LeftSide";
    private const string SPRITE_UGATE_STAR_RIGHT = "RightSide";
    private const string SPRITE_UGATE_BACKGROUND = "Background";
    private const string SPRITE_UGATE_PIECEOFCLOUD = "PieceOfCloud";
    private const string SPRITE_UGATE_HALO = "Halo";
    private const string LABEL_ID = "IdLabel";
    private const string SPRITE_STAR_LEFT_ON = "LeftStarOnSprite";
    private const string SPRITE_STAR_LEFT_OFF = "LeftStarOffSprite";
    private const string SPRITE_STAR_MIDDLE_ON = "MiddleStarOnSprite";
    private const string SPRITE_STAR_MIDDLE_OFF = "MiddleStarOffSprite";
    private const string SPRITE_STAR_RIGHT_ON = "RightStarOnSprite";
    private const string SPRITE_STAR_RIGHT_OFF = "RightStarOffSprite";
    private const string SPRITE_PADLOCK = "PadlockSprite";
    private const string SPRITE_CLOUD = "BackgroundSprite";
    private const string SPRITE_GATE = "GateSprite";
    private const string CONTAINER_USERPICTURE = "UserContainer";
    private const string TEXTURE_USERPICTURE = "UserPicture";

    /// <summary>
    /// Cloud ID (positive integer).
    /// </summary>
    public int id;

    /// <summary>
    /// Parts of the unlock-gate overlay, animated by playAnimationUnlockGate; the whole group is
    /// destroyed once that animation completes.
    /// </summary>
    private Transform uGateGroup;
    private Transform uGateLeftSide;
    private Transform uGateRightSide;
    private Transform uGateBackground;
    private Transform uGateHalo;

    /// <summary>
    /// Filled star sprites; each pairs with an empty star sprite below, and UpdateStars chooses
    /// which of each pair shows.
    /// </summary>
    private UISprite leftStarOnSprite;
    private UISprite middleStarOnSprite;
    private UISprite rightStarOnSprite;

    private UISprite leftStarOffSprite;
    private UISprite middleStarOffSprite;
    private UISprite rightStarOffSprite;

    private UISprite padLockSprite;

    private UILabel idLabel;

    private UISprite cloudSprite;
    private UISprite gateSprite;

    private UITexture userPictureTexture;

    /// <summary>
    /// Set once in Initialize; GetCloudState, UpdateStars and OnClick all read it, so none of them
    /// can run before Initialize.
    /// </summary>
    private LevelConfig levelConfig;

    private bool isGate;
    /// <summary>
    /// Set by EnableNightmare and copied into LevelData.HasNightmare when the cloud is clicked.
    /// </summary>
    private bool hasNightmare = false;

    private Transform cloudTransform;
    private Transform userPictureContainer;

    private float nightmareTimeLeft;

    /// <summary>
    /// Looping scale tween; null until this cloud first pulses, and cleared at the start of each
    /// UpdateStars.
    /// </summary>
    private Sequence pulseSequence;

    private Vector3 initialLocalScale;

    /// <summary>
    /// Initialize the instance.
    /// </summary>
    public void Initialize()
    {
        // Must come first, since UpdateStars and GetCloudState below depend on levelConfig.
        levelConfig = LevelList.GetLevelDataById(id);

        uGateGroup = this.transform.Find(GROUP_UNLOCK_GATE);
        uGateLeftSide = uGateGroup.Find(SPRITE_UGATE_STAR_LEFT);
        uGateRightSide = uGateGroup.Find(SPRITE_UGATE_STAR_RIGHT);
        uGateBackground = uGateGroup.Find(SPRITE_UGATE_BACKGROUND);
        uGateHalo = uGateGroup.Find(SPRITE_UGATE_HALO);

        cloudTransform = this.transform.FindChild(GROUP_CLOUD);
        leftStarOnSprite = cloudTransform.FindChild(SPRITE_STAR_LEFT_ON).GetComponent<UISprite>();
        middleStarOnSprite = cloudTransform.FindChild(SPRITE_STAR_MIDDLE_ON).GetComponent<UISprite>();
        rightStarOnSprite = cloudTransform.FindChild(SPRITE_STAR_RIGHT_ON).GetComponent<UISprite>();

        leftStarOffSprite = cloudTransform.FindChild(SPRITE_STAR_LEFT_OFF).GetComponent<UISprite>();
        middleStarOffSprite = cloudTransform.FindChild(SPRITE_STAR_MIDDLE_OFF).GetComponent<UISprite>();
        rightStarOffSprite = cloudTransform.FindChild(SPRITE_STAR_RIGHT_OFF).GetComponent<UISprite>();

        idLabel = cloudTransform.FindChild(LABEL_ID).GetComponent<UILabel>();

        padLockSprite = cloudTransform.FindChild(SPRITE_PADLOCK).GetComponent<UISprite>();

        cloudSprite = cloudTransform.FindChild(SPRITE_CLOUD).GetComponent<UISprite>();
        gateSprite = cloudTransform.FindChild(SPRITE_GATE).GetComponent<UISprite>();

        userPictureContainer = cloudTransform.FindChild(CONTAINER_USERPICTURE);
        userPictureTexture = userPictureContainer.FindChild(TEXTURE_USERPICTURE).GetComponent<UITexture>();

        // Captured before UpdateStars can start a pulse, so the pulse base and the reset scale are
        // the unpulsed size.
        initialLocalScale = transform.localScale;

        UpdateStars(PlayerData.Stars);

		RefreshUserPicture();
    }

    /// <summary>
    /// Plays the animation unlock gate.
    /// </summary>
    /// <param name="idGate">Identifier gate.</param>
    public void playAnimationUnlockGate(int idGate)
    {
        // Only the cloud whose id matches reacts, so the same call can be made on every cloud.
        if (id != idGate)
        {
            return;
        }
        uGateGroup.gameObject.SetActive(true);
        // Cloud collapsed to zero so the gate sequence below can grow it back once the gate is
        // gone.
        cloudTransform.localScale = new Vector3(0, 0, 0);

        // The two star halves slide 20 units apart while shrinking to nothing, both over 0.5 s.
        HOTween.To(uGateLeftSide, 0.5f, new TweenParms().Prop("localPosition", new Vector3(uGateLeftSide.localPosition.x - 20, uGateLeftSide.localPosition.y, uGateLeftSide.localPosition.z)).Prop("localScale", new Vector3(0, 0, 0)));
		HOTween.To(uGateRightSide, 0.5f, new TweenParms().Prop("localPosition", new Vector3(uGateRightSide.localPosition.x + 20, uGateRightSide.localPosition.y, uGateRightSide.localPosition.z)).Prop("localScale", new Vector3(0, 0, 0)));

        // Halo turns to 180 degrees and back (0.3 s each), then shrinks away in 0.1 s, 0.7 s in
        // all.
        Sequence switchHaloSeq = new Sequence(new SequenceParms().Loops(1));
        switchHaloSeq.Append(HOTween.To(uGateHalo, 0.3f, new TweenParms().Prop("rotation", new Vector3(0, 0, 180)).Ease(EaseType.Linear)));
        switchHaloSeq.Append(HOTween.To(uGateHalo, 0.3f, new TweenParms().Prop("rotation", new Vector3(0, 0, 0)).Ease(EaseType.Linear)));
        switchHaloSeq.Append(HOTween.To(uGateHalo, 0.1f, new TweenParms().Prop("localScale", new Vector3(0, 0, 0)).Ease(EaseType.Linear)));
        switchHaloSeq.Play();

        // Waits 0.1 s, shrinks the gate background in 0.2 s, then grows the cloud to (1,1,0) in
        // 0.2 s. After these 0.5 s, OnFinishUGateAnimation removes the gate group.
        Sequence disappearGateSeq = new Sequence(new SequenceParms().OnComplete(OnFinishUGateAnimation));
        disappearGateSeq.AppendInterval(0.1f);
        disappearGateSeq.Append(HOTween.To(uGateBackground, 0.2f, new TweenParms().Prop("localScale", new Vector3(0, 0, 0)).Ease(EaseType.Linear)));
        disappearGateSeq.Append(HOTween.To(cloudTransform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1, 1, 0)).Ease(EaseType.Linear)));

        disappearGateSeq.Play();
    }

    /// <summary>
    /// Raises the finish UG animation event.
    /// </summary>
    private void OnFinishUGateAnimation()
    {
        Destroy(uGateGroup.gameObject);
    }

    /// <summary>
    /// Refreshs the user picture for the current level.
    /// </summary>
    public void RefreshUserPicture()
    {
		// When not logged in nothing changes, and the picture container keeps whatever visibility
		// it had.
		if(FacebookAdapter.IsLoggedIn)
		{	
	        string picture = FriendList.GetPictureAtLevel(id);
			
			// A picture is loaded only for a non-empty url while the grandparent object is active;
			// otherwise the container is hidden below.
			bool pictureExists = !string.IsNullOrEmpty(picture) && transform.parent.parent.gameObject.activeSelf;
			
	        if (pictureExists)
	        {
	            StartCoroutine(LoadAvatarCoroutine(userPictureTexture, picture));   
	        }
	
	        userPictureContainer.gameObject.SetActive(pictureExists);
		}
	}
	
	/// <summary>
	/// Loads the avatar.
	/// </summary>
	/// <param name="textureContainer">Texture receiving the avatar.</param>
	/// <param name="url">Avatar url.</param>
	IEnumerator LoadAvatarCoroutine(UITexture textureContainer, string url)
	{
	
        // A 36×36 all-white placeholder is shown at once. The download later loads into this same
        // texture object.
        Texture2D tex = new Texture2D(36, 36, TextureFormat.RGB24, false);
        Color[] pixels = tex.GetPixels();
        for (var i = 0; i < pixels.Length; i++)
        {
            pixels[i] = Color.white;
        }

        tex.SetPixels(pixels);
        tex.Apply();

        textureContainer.mainTexture = tex;		
		
		WWW www = new WWW(url);
		
		// Suspends the coroutine until the request finishes.
		yield return www;

        www.LoadImageIntoTexture(textureContainer.mainTexture as Texture2D);
		
	}

    /// <summary>
    /// Gets the state of the cloud.
    /// </summary>
    /// <returns>The cloud state.</returns>
    private CloudState GetCloudState()
    {
        // Stays UNAVAILABLE when none of the branches below applies.
        CloudState cs = CloudState.UNAVAILABLE;

		LevelConfig gateConfig = LevelList.GetLevelDataById(levelConfig.IdGate);

        // Level 1 is always playable. Any other level needs at least one star on the level before
        // it, e.g. level 5 needs GetLevelStars(4) > 0.
        bool canPlay = (levelConfig.Id > 1 && PlayerData.GetLevelStars(levelConfig.Id - 1) > 0)
                || levelConfig.Id == 1;

        // The level is its own gate and that gate is still closed. It becomes GATE only when the
        // previous gate is unlocked; otherwise it stays UNAVAILABLE.
        if (gateConfig.Id == levelConfig.Id && !PlayerData.IsGateUnlocked(gateConfig.Id))
        {
            // If the previous is unlocked, then we can unlock the current level
            if (PlayerData.IsGateUnlocked(LevelList.GetPreviousGate(gateConfig.Id)))
            {
                cs = CloudState.GATE;
            }
        }
        else
        {
            // Otherwise, we check the normal case
            if (canPlay && (PlayerData.IsGateUnlocked(gateConfig.Id) || levelConfig.IdGate == 0))
            {
                cs = CloudState.UNLOCKED;
            }
            else if (PlayerData.IsGateUnlocked(gateConfig.Id))
            {
                cs = CloudState.LOCKED;
            }
        }

        return cs;
    }

    /// <summary>
    /// Updates stars display
    /// </summary>
    /// <param name="stars">number of stars</param>
    public void UpdateStars(int stars)
    {
		// A cloud that was pulsing stops and returns to its captured scale before its state is
		// recomputed.
		if(pulseSequence != null)
		{
        	// On vide le pulse du level where we are
        	pulseSequence.Clear();
        	transform.localScale = initialLocalScale;
			IsPulsing = false;
		}
		
        // Hide all to begin
        leftStarOnSprite.enabled = false;
        leftStarOffSprite.enabled = false;
        middleStarOnSprite.enabled = false;
        middleStarOffSprite.enabled = false;
        rightStarOnSprite.enabled = false;
        rightStarOffSprite.enabled = false;
        idLabel.enabled = false;
        idLabel.text = levelConfig.Id.ToString();
        cloudSprite.enabled = false;
        cloudSprite.alpha = 1f;
        padLockSprite.enabled = false;
        gateSprite.enabled = false;
        isGate = false;

        // Get values
        int stars_acquired = PlayerData.GetLevelStars(levelConfig.Id);
        int stars_available = levelConfig.ChallengeAvailableCount;

        // Pulse if the cloud is the first level without stars
        if (stars_acquired == 0 && PlayerData.GetFirstEmptyLevel() == levelConfig.Id)
        {
			
			// Loops(-1) repeats without end: up to 1.4× the initial scale in 0.5 s, then back in
			// 0.5 s.
			pulseSequence = new Sequence(new SequenceParms().Loops(-1));

            pulseSequence.Append(HOTween.To(transform, 0.5f, new TweenParms().Prop("localScale", initialLocalScale*1.4f).Ease(EaseType.Linear)));
            pulseSequence.Append(HOTween.To(transform, 0.5f, new TweenParms().Prop("localScale", initialLocalScale).Ease(EaseType.Linear)));
            pulseSequence.Play();
			IsPulsing = true;
			if(OnCloudSelect != null)
			{
				OnCloudSelect(transform.localPosition.x);
			}
		}

        switch (GetCloudState())
        {
            case CloudState.GATE:
                // Need to unlock the level with stars
                gateSprite.enabled = true;
                break;
            case CloudState.LOCKED:
                // Level is locked, player don't have stars enough
                leftStarOffSprite.enabled = true;
                middleStarOffSprite.enabled = true;
                rightStarOffSprite.enabled = true;
                padLockSprite.enabled = true;
                cloudSprite.enabled = true;
                break;
            case CloudState.UNLOCKED:
                // Level is unlocked and able to be played
                rightStarOffSprite.enabled = (stars_available >= 3);
                leftStarOffSprite.enabled = (stars_available >= 2);
                middleStarOffSprite.enabled = (stars_available >= 1);

                rightStarOnSprite.enabled = (stars_acquired >= 3);
                // Filled stars take the same slots in order. With 3 available and 2 acquired,
                // middle and left are filled and right stays empty; with 1 available and 1
                // acquired, only middle is filled.
                if (stars_available >= 2)
                {
                    middleStarOnSprite.enabled = (stars_acquired >= 2);
                    leftStarOnSprite.enabled = (stars_acquired >= 1);
                }
                else
                {
                    middleStarOnSprite.enabled = (stars_acquired >= 1);
                    leftStarOnSprite.enabled = (stars_acquired >= 2);
                }
                // Exactly one of label and padlock shows: the id label once the player's total
                // stars reach the level's Stars value, the padlock below it.
                idLabel.enabled = (PlayerData.Stars >= levelConfig.Stars);
                padLockSprite.enabled = (PlayerData.Stars < levelConfig.Stars);
                cloudSprite.enabled = true;
                break;
            // Drawn like LOCKED but with the cloud at half opacity.
            case CloudState.UNAVAILABLE:
                leftStarOffSprite.enabled = true;
                middleStarOffSprite.enabled = true;
                rightStarOffSprite.enabled = true;
                padLockSprite.enabled = true;
                cloudSprite.enabled = true;
                cloudSprite.alpha = 0.5f;
                break;
        }
    }

    /// <summary>
    /// Enables the nightmare.
    /// </summary>
    /// <param name="timeLeft">Time left.</param>
    public void EnableNightmare(float timeLeft)
    {
        nightmareTimeLeft = timeLeft;
        // The nightmare group is shown with its animation looping. The regular cloud group,
        // holding stars, label and padlock, is hidden in its place.
        var nightmareGroup = transform.FindChild(GROUP_NIGHTMARE);
        nightmareGroup.gameObject.SetActive(true);
        var nightmareSprite = nightmareGroup.GetComponent<DBSprite>();
        nightmareSprite.PlayAnimation("nuage_noir", true);
        hasNightmare = true;
        cloudTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called when cloud is pressed
    /// </summary>
    void OnClick()
    {
        // On click on it
        switch (GetCloudState())
        {
            // GATE opens the unlock popup for this level's id. LOCKED and UNAVAILABLE clicks do
            // nothing.
            case CloudState.GATE:
                dispatcher.Dispatch(PopupEvents.DisplayUnlockPopup, levelConfig.Id);
                break;
            case CloudState.UNLOCKED:
                if (levelConfig.Id != 0)
                {
					// LevelData is filled before the dispatch, so whatever handles
					// LaunchPopupChallenge sees this level and its nightmare flag.
					LevelData.LevelConfig = levelConfig;
					LevelData.HasNightmare = hasNightmare;
					Sound.PlaySoundFX("btnPlay", false);
					dispatcher.Dispatch(PopupEvents.LaunchPopupChallenge);
                }

                break;
        }
    }
}
