/*
 * Drives a pause popup built with NGUI widgets and a StrangeIoC EventView. Initialize looks up
 * child widgets by name and subscribes click handlers, and Clear removes those same handlers, so
 * Initialize must run first. The popup's buttons set Time.timeScale back to 1, log an analytics
 * event and dispatch a PopupEvents value. The audio switches only dispatch, and outside code
 * reflects the resulting state through UpdateMusic and UpdateSoundFX. The challenge rows start
 * empty and hidden, and each Update* challenge call fills one label and reveals its own state
 * icon.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class PausePopupView : EventView
{
	private const int INDEX_STAR1 = 0;
	private const int INDEX_STAR2 = 1;
	private const int INDEX_STAR3 = 2;
	
	/// <summary>
	/// HideChallenge blanks the three challenge labels with these child names.
	/// </summary>
	private const string CHALLENGE1 = "Challenge1";
	private const string CHALLENGE2 = "Challenge2";
	private const string CHALLENGE3 = "Challenge3";
	
	/// <summary>
	/// These sprite names are set on a challenge state icon and on its first child, which show
	/// either the empty look or the success look.
	/// </summary>
	private const string NAME_STARCHALL_EMPTY = "hvbih-04";
	private const string NAME_STARCHALL = "hvbih-03";
	private const string NAME_BARRE_SUCCESS = "hvbih-06";
	private const string NAME_BARRE = "hvbih-05";
	
	/// <summary>
	/// These are the state icons for the challenge rows: UpdateDistance uses State1, UpdateCollect
	/// uses State2 and UpdateCheckPoint uses State3.
	/// </summary>
	private const string NAME_STATE1 = "State1";
    private const string NAME_STATE2 = "State2";
    private const string NAME_STATE3 = "State3";

    private const string NAME_LABEL_STATE = "State";
    
	/// <summary>
	/// Each switch is found under its container. Inside a switch, the Yes and No sprites and the
	/// State label are looked up by these names.
	/// </summary>
	private const string NAME_CONTENER_SOUNDEFFECTS = "SoundEffect";
	private const string NAME_CONTENER_MUSIC = "Music";
	private const string NAME_SWITCH_ACTIF = "Yes";
	private const string NAME_SWITCH_INACTIF = "No";
	private const string NAME_SWITCH_SOUNDEFFECTS = "SwitchSoundEffect";
	private const string NAME_SWITCH_MUSIC = "SwitchMusic";

    private const string NAME_MISSION_LABEL = "Mission";

    private GameObject playButton;

    private GameObject switchSoundFx;
    private GameObject switchMusic;

    private GameObject homeButton;
    private GameObject replayButton;

    /// <summary>
    /// Challenge labels turn orange when a challenge is met and blue when it is not.
    /// </summary>
    private Color BLUECOLOR = new Color32(90, 202, 210, 255);
    private Color ORANGECOLOR = new Color32(238, 113, 2, 255);

	public PausePopupView ()
	{
	}
	
    /// <summary>
    /// Must run before any other member that uses the cached button and switch fields, including
    /// Clear.
    /// </summary>
    public void Initialize()
    {
        // If a named child is missing, FindChild returns null and the .gameObject access throws.
        playButton = transform.FindChild("PlayButton").gameObject;
        UIEventListener.Get(playButton).onClick += OnCloseButtonClick;

        homeButton = transform.FindChild("HomeButton").gameObject;
        UIEventListener.Get(homeButton).onClick += OnHomeButtonClick;

        replayButton = transform.FindChild("ReplayButton").gameObject;
        UIEventListener.Get(replayButton).onClick += OnReplayButtonClick;

        // The switch is a grandchild, so both lookups must succeed.
        switchSoundFx = transform.FindChild(NAME_CONTENER_SOUNDEFFECTS).FindChild(NAME_SWITCH_SOUNDEFFECTS).gameObject;
        UIEventListener.Get(switchSoundFx).onClick += OnSwitchSoundFX;

        switchMusic = transform.FindChild(NAME_CONTENER_MUSIC).FindChild(NAME_SWITCH_MUSIC).gameObject;
        UIEventListener.Get(switchMusic).onClick += OnSwitchMusic;

        // Starts with every challenge row blank and every state icon inactive, so only rows later
        // filled by an Update* call appear.
        HideChallenge();
    }

    private void HideChallenge()
    {
        transform.FindChild(CHALLENGE1).GetComponent<UILabel>().text = string.Empty;
        transform.FindChild(CHALLENGE2).GetComponent<UILabel>().text = string.Empty;
        transform.FindChild(CHALLENGE3).GetComponent<UILabel>().text = string.Empty;

        transform.FindChild(NAME_STATE1).gameObject.SetActive(false);
        transform.FindChild(NAME_STATE2).gameObject.SetActive(false);
        transform.FindChild(NAME_STATE3).gameObject.SetActive(false);
    }

    //Touch UP SUR PAUSE HOME button
    public void OnHomeButtonClick(GameObject go)
    {
        // Resumes normal game time before leaving the popup. All three leave buttons do this
        // first, so the next screen does not inherit the current time scale.
        Time.timeScale = 1;
        // Each leave button logs its own numeric event id before dispatching.
        Branono.ServiceLocator.Instance.Insights.TrackEvent(150052);
        dispatcher.Dispatch(PopupEvents.EndGame);
    }
    
    public void OnReplayButtonClick(GameObject go)
    {
        Time.timeScale = 1;
        Branono.ServiceLocator.Instance.Insights.TrackEvent(150051);
        dispatcher.Dispatch(PopupEvents.RestartGame);
    }
    
    private void OnCloseButtonClick(GameObject go)
    {
        Time.timeScale = 1;
        Branono.ServiceLocator.Instance.Insights.TrackEvent(150053);
        dispatcher.Dispatch(PopupEvents.ClosePausePopup);
    }

    /// <summary>
    /// Neither switch handler changes its own visuals. The switch only changes after something
    /// calls UpdateMusic or UpdateSoundFX with the new state.
    /// </summary>
    private void OnSwitchMusic(GameObject sender)
    {
        dispatcher.Dispatch(PopupEvents.ClickSwitchMusicPause);
    }

    private void OnSwitchSoundFX(GameObject sender)
    {
        dispatcher.Dispatch(PopupEvents.ClickSwitchSoundFxPause);
    }

    /// <summary>
    /// Enables exactly one of the Yes and No sprites. The State label turns green with the
    /// localized "On" text, or red with "Off"; the text comes from a localization key lookup.
    /// </summary>
    public void UpdateMusic(bool isActive)
    {
        switchMusic.transform.FindChild(NAME_SWITCH_ACTIF).GetComponent<UISprite>().enabled = isActive;
        switchMusic.transform.FindChild(NAME_SWITCH_INACTIF).GetComponent<UISprite>().enabled = !isActive;
        
        if (isActive)
        {
			switchMusic.transform.FindChild(NAME_LABEL_STATE).GetComponent<UILabel>().color = Color.green;
			switchMusic.transform.FindChild(NAME_LABEL_STATE).GetComponent<UILabel>().text = Branono.ServiceLocator.Instance.Localization.Get("On");
        }
        else
        {
			switchMusic.transform.FindChild(NAME_LABEL_STATE).GetComponent<UILabel>().color = Color.red;
			switchMusic.transform.FindChild(NAME_LABEL_STATE).GetComponent<UILabel>().text = Branono.ServiceLocator.Instance.Localization.Get("Off");
        }
    }

    /// <summary>
    /// Works the same way as UpdateMusic, but on the sound-effects switch.
    /// </summary>
    public void UpdateSoundFX(bool isActive)
    {
        switchSoundFx.transform.FindChild(NAME_SWITCH_ACTIF).GetComponent<UISprite>().enabled = isActive;
        switchSoundFx.transform.FindChild(NAME_SWITCH_INACTIF).GetComponent<UISprite>().enabled = !isActive;
        
        if (isActive)
        {
			switchSoundFx.transform.FindChild(NAME_LABEL_STATE).GetComponent<UILabel>().color = Color.green;
			switchSoundFx.transform.FindChild(NAME_LABEL_STATE).GetComponent<UILabel>().text = Branono.ServiceLocator.Instance.Localization.Get("On");
        }
        else
        {
			switchSoundFx.transform.FindChild(NAME_LABEL_STATE).GetComponent<UILabel>().color = Color.red;
			switchSoundFx.transform.FindChild(NAME_LABEL_STATE).GetComponent<UILabel>().text = Branono.ServiceLocator.Instance.Localization.Get("Off");
        }
    }

    /// <summary>
    /// The label is the child named by nameLabel. For example, distance 500 fills the localized
    /// "Reach {0} m" pattern, giving "Reach 500 m" if the translation keeps the placeholder.
    /// </summary>
    public void UpdateDistance(int distance, string nameLabel, bool isSuccess)
    {
        var label = transform.FindChild(nameLabel).GetComponent<UILabel>();
		label.text = string.Format(Branono.ServiceLocator.Instance.Localization.Get("Reach {0} m"), distance);
        // Reveals the distance icon that HideChallenge deactivated.
        transform.FindChild(NAME_STATE1).gameObject.SetActive(true);

        if (isSuccess)
        {
            transform.FindChild(nameLabel).GetComponent<UILabel>().color = ORANGECOLOR;
            // On success, the icon shrinks to 0.7 on x and y, and both the icon and its first
            // child switch to the success sprites.
            transform.FindChild(NAME_STATE1).transform.localScale = new Vector3(0.7f, 0.7f, 0);
            transform.FindChild(NAME_STATE1).GetComponent<UISprite>().spriteName = NAME_STARCHALL;
            transform.FindChild(NAME_STATE1).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE_SUCCESS;
        }
        else
        {
            transform.FindChild(nameLabel).GetComponent<UILabel>().color = BLUECOLOR;
            // On failure, the icon and its bar child use the empty sprites, and the scale is not
            // touched.
            transform.FindChild(NAME_STATE1).GetComponent<UISprite>().spriteName = NAME_STARCHALL_EMPTY;
            transform.FindChild(NAME_STATE1).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE;
        }
    }

    /// <summary>
    /// Fills the named label with fixed localized text and reveals State3. The success and failure
    /// styling mirrors UpdateDistance.
    /// </summary>
    public void UpdateCheckPoint(int checkpoint, string nameLabel, bool isSuccess)
    {
        var label = transform.FindChild(nameLabel).GetComponent<UILabel>();
        label.text = Branono.ServiceLocator.Instance.Localization.Get("Pass through all the checkpoints");
        // Reveals the checkpoint icon that HideChallenge deactivated.
        transform.FindChild(NAME_STATE3).gameObject.SetActive(true);

        if (isSuccess)
        {
            transform.FindChild(nameLabel).GetComponent<UILabel>().color = ORANGECOLOR;
            transform.FindChild(NAME_STATE3).transform.localScale = new Vector3(0.7f, 0.7f, 0);
            transform.FindChild(NAME_STATE3).GetComponent<UISprite>().spriteName = NAME_STARCHALL;
            transform.FindChild(NAME_STATE3).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE_SUCCESS;
        }
        else
        {
            transform.FindChild(nameLabel).GetComponent<UILabel>().color = BLUECOLOR;
            transform.FindChild(NAME_STATE3).GetComponent<UISprite>().spriteName = NAME_STARCHALL_EMPTY;
            transform.FindChild(NAME_STATE3).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE;
        }
    }

    /// <summary>
    /// For example, collect 20 formats "Gather {0} birds" into "Gather 20 birds". State2 is the
    /// icon revealed and styled here.
    /// </summary>
    public void UpdateCollect(int collect, string nameLabel, bool isSuccess)
    {
        var label = transform.FindChild(nameLabel).GetComponent<UILabel>();
		label.text = string.Format(Branono.ServiceLocator.Instance.Localization.Get("Gather {0} birds"), collect);
        // Reveals the collect icon that HideChallenge deactivated.
        transform.FindChild(NAME_STATE2).gameObject.SetActive(true);

        if (isSuccess)
        {
            transform.FindChild(nameLabel).GetComponent<UILabel>().color = ORANGECOLOR;
            transform.FindChild(NAME_STATE2).transform.localScale = new Vector3(0.7f, 0.7f, 0);
            transform.FindChild(NAME_STATE2).GetComponent<UISprite>().spriteName = NAME_STARCHALL;
            transform.FindChild(NAME_STATE2).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE_SUCCESS;
        }
        else
        {
            transform.FindChild(nameLabel).GetComponent<UILabel>().color = BLUECOLOR;
            transform.FindChild(NAME_STATE2).GetComponent<UISprite>().spriteName = NAME_STARCHALL_EMPTY;
            transform.FindChild(NAME_STATE2).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE;
        }
    }

    /// <summary>
    /// Activates the Mission label and sets it to the localized record message.
    /// </summary>
    public void DisplayRecordInfo(int value)
    {
		transform.FindChild(NAME_MISSION_LABEL).gameObject.SetActive(true);
		transform.FindChild(NAME_MISSION_LABEL).GetComponent<UILabel>().text = Branono.ServiceLocator.Instance.Localization.Get("Break your record!");
    }

    /// <summary>
    /// Uses the same Mission label as DisplayRecordInfo, so whichever of the two runs last decides
    /// the text.
    /// </summary>
    public void DisplayNightmareInfo()
    {
		transform.FindChild(NAME_MISSION_LABEL).gameObject.SetActive(true);
		transform.FindChild(NAME_MISSION_LABEL).GetComponent<UILabel>().text = Branono.ServiceLocator.Instance.Localization.Get("Escape the Nightmare");
    }

    /// <summary>
    /// Removes exactly the handlers that Initialize added. Calling it after Initialize keeps
    /// repeated setups from stacking duplicate click callbacks on the same widgets.
    /// </summary>
    public void Clear()
    {
        //Dispose stuff
        UIEventListener.Get(playButton).onClick -= OnCloseButtonClick;
        UIEventListener.Get(homeButton).onClick -= OnHomeButtonClick;
        UIEventListener.Get(replayButton).onClick -= OnReplayButtonClick;
        UIEventListener.Get(switchSoundFx).onClick -= OnSwitchSoundFX;
        UIEventListener.Get(switchMusic).onClick -= OnSwitchMusic;
    }
}
