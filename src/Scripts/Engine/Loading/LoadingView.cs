/*
 * Finds its buttons and sprites by child name, scales the background to cover the screen, and
 * picks the logo from the localization language. The mediator assigns AsyncSceneLoader, and Update
 * reveals the button group once loading reaches 0.9. The play button then lets the held scene
 * activate. The connect button raises Login on the view's dispatcher, and the help button spawns a
 * popup prefab. Initialize must run before the other methods, because they use the fields it sets.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

public class LoadingView : EventView {
    public const string Login = "Login";
    public const string Refresh = "Refresh";

    private const string BUTTON_PLAY = "PlayButton";
    private const string BUTTON_CONNECT = "ConnectButton";
    private const string BUTTON_HELP = "HelpButton";
    private const string GROUP_BUTTONS = "ButtonGroup";
    private const string SPRITE_LOGO = "LogoSprite";
	private const string SPRITE_BACKGROUND = "BackgroundSprite";
    private const string PREFAB_POPUP = "Prefabs/Popups/PushFBPopup";

    /// <summary>
    /// Unity's async loading stops progressing at 0.9 while scene activation is disallowed, so this
    /// value marks a scene that is ready to activate.
    /// </summary>
    private const float PROGRESS_MAX = 0.9f;

    private UILabel loadingLabel;
    private UI2DSprite logoSprite;
	private UI2DSprite backgroundSprite;
    private GameObject buttonGroup;
    private GameObject playButton;
    private GameObject helpButton;
    private GameObject connectButton;

    public Sprite logoDefault;
	public Sprite logoFr;
	public Sprite logoDe;
    public GameObject popup;

    #region Getter

    public UI2DSprite LogoSprite {
        get { return logoSprite; }
    }

    public GameObject PlayButton {
        get { return playButton; }
    }

    public AsyncOperation AsyncSceneLoader { get; set; }
    public bool FirstTimeUser { get; set; }

    #endregion

    #region Initialization method

    public void Initialize() {
        buttonGroup = transform.FindChild(GROUP_BUTTONS).gameObject;
        playButton = buttonGroup.transform.FindChild(BUTTON_PLAY).gameObject;
        UIEventListener.Get(playButton).onClick += OnPlayButtonClick;

        connectButton = buttonGroup.transform.FindChild(BUTTON_CONNECT).gameObject;
        UIEventListener.Get(connectButton).onClick += OnConnectButtonClick;

        helpButton = buttonGroup.transform.FindChild(BUTTON_HELP).gameObject;
        UIEventListener.Get(helpButton).onClick += OnHelpButtonClick;

        logoSprite = transform.FindChild(SPRITE_LOGO).GetComponent<UI2DSprite>();

		backgroundSprite = transform.FindChild(SPRITE_BACKGROUND).GetComponent<UI2DSprite>();

		//adapt background sprite to screen
		float horizontalFactor = (float)Screen.width / backgroundSprite.width;
		float verticalFactor = (float)Screen.height / backgroundSprite.height;

		// The larger factor is applied to both sides, so the sprite keeps its aspect and covers
		// the screen, overflowing on one axis. For example, a 1000x500 sprite on a 1920x1080
		// screen gives factors 1.92 and 2.16, so it becomes 2160x1080.
		if(horizontalFactor > verticalFactor) {
			backgroundSprite.SetDimensions(Screen.width, (int)(backgroundSprite.height * horizontalFactor));
		} else {
			backgroundSprite.SetDimensions((int)(backgroundSprite.width * verticalFactor), Screen.height);
		}
    }

	public void RefreshLogo(){
		// Only fr_FR and de_DE have their own logos; any other language file name uses
		// logoDefault.
		switch (Branono.ServiceLocator.Instance.Localization.LanguageFilename) {
			case "fr_FR":
				logoSprite.sprite2D = logoFr;
				break;
			case "de_DE":
				logoSprite.sprite2D = logoDe;
				break;
			default:
				logoSprite.sprite2D = logoDefault;
				break;
		}
	}

    /// <summary>
    /// The help button is shown and hidden together with the connect button.
    /// </summary>
    public void ShowFacebookButton(bool isVisible) {
        connectButton.SetActive(isVisible);
        helpButton.SetActive(isVisible);
    }

    #endregion

    #region MonoBehaviour's Update method

    private void Update() {
        if (AsyncSceneLoader != null && AsyncSceneLoader.progress >= PROGRESS_MAX) {
            buttonGroup.SetActive(true);
        }
    }

    private void OnPlayButtonClick(GameObject sender) {
        // Clicks are ignored until the loader exists and has reached 0.9.
        if (AsyncSceneLoader != null && AsyncSceneLoader.progress >= PROGRESS_MAX) {
            if(FirstTimeUser) {
				Branono.ServiceLocator.Instance.Insights.TrackEvent((long)EventType.FTUSceneAppeared);
            }
            AsyncSceneLoader.allowSceneActivation = true;
        }
    }

    private void OnConnectButtonClick(GameObject sender) {
        dispatcher.Dispatch(Login);
    }

    private void OnHelpButtonClick(GameObject sender) {
        // A new popup is created only while the field is null, so repeated clicks don't stack
        // copies while one exists.
        if (popup == null) {
            popup = Instantiate(Resources.Load(PREFAB_POPUP)) as GameObject;
        }
    }

    #endregion

    #region Dipose method

    /// <summary>
    /// Detaches the three click handlers that Initialize attached.
    /// </summary>
    public void Clear() {
        UIEventListener.Get(playButton).onClick -= OnPlayButtonClick;
        UIEventListener.Get(connectButton).onClick -= OnConnectButtonClick;
        UIEventListener.Get(helpButton).onClick -= OnHelpButtonClick;
    }

    #endregion
}
