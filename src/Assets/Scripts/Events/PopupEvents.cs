/// <summary>
/// Lists popup events: display, instantiate and close requests for popups; clicks and state
/// refreshes for sound, settings and social controls; game launch and end; revival; and command
/// variants. No member has an explicit value, so each member's number is its position. Inserting a
/// member shifts every later one, which matters wherever these values are stored or compared as
/// ints.
/// </summary>
public enum PopupEvents
{
	DisplayChallengePopup,
	DisplayGaragePopup,
	DisplayGaragePopupAndItem,
	DisplaySettingsPopup,
	DisplayInAppPopup,
	DisplayUnlockPopup,
	DisplayInvitePopup,
	DisplayOpenedGatePopup,
	DisplayNewNightmareInfoPopup,
	DisplayNewChallengeInfoPopup,
	DisplayNewItemPopup,
	DisplayLikeOrRatePopup,
	DisplayTipsPopup,
	DisplayPushFBPopup,
	DisplayFirstConnexionFacebook,
	
	InstantiateEndGamePopup,
	InstantiateRewardPopup,
	InstantiateFTUPopup,
	InstantiateInAppPopup,
	InstantiatePausePopup,
	InstantiateSecondChancePopup,
	InstantiateWheelPopup,
	InstantiateContinueMiniPopup,
	InstantiateVideoRevivalMiniPopup,

	CloseInAppPopup,
	ClosePausePopup,
	CloseUnlockGatePopup,
	
	/// <summary>
	/// These are sound toggles for the pause popup. The settings popup has its own ClickSwitchMusic
	/// and ClickSwitchSoundFx members further down.
	/// </summary>
	ClickSwitchMusicPause,
	ClickSwitchSoundFxPause,
	UpdateStateMusicPause,
	UpdateStateSoundFxPause,
	GetSoundsSettings,
	
	ClickNoLongerAskLikePaf,
	SetDisplayLikePaf,
	
	RefreshRewardRecord,
	RefreshScoreRecord,
	GetScoreRecord,
	GetRewardRecord,
	
	AskFriendCommand,
	ClickAskFriendBtn,

	RefreshDataUnlockPopup,
	RefreshFriendsGatePopup,
	RefreshNightmareGatePopup,
	
	//------------------------------------
	// Ouverture des différentes popups		| OK
	//------------------------------------
	
	FacebookLogin,
	/// <summary>
	/// Social login and like-or-rate events sit under the French section headings that mark popup
	/// opening and settings.
	/// </summary>
	FacebookLikeOrRateIt,
	SuccessfulFacebookLogin,
	
	// Debut event popup invitation
	ClickBtnInvit,
	//Fin event popup invitation
	
	//------------------------------------
	// Ouverture de la popup Settings		| OK
	//------------------------------------
	
	
	ClickSwitchMusic,
	ClickSwitchSoundFx,
	ClickSwitchConnection,
	ClickVisitFacebook,
	ClickFollowTwitter,
	
	InitializeSettings,
	RefreshStateSoundFx,
	RefreshStateMusic,
	UpdateStateMusic,
	UpdateStateSoundFx,
	
	OpenURLFacebook,
	OpenURLTwitter,

	
	StateFacebook,
	UpdateFacebookConnection,
	RefreshNameFacebook,
	
	//-------------------------------
	// Ouverture de la Popup dreams	| Ouverture lvlData via player
	//-------------------------------
	LaunchPopupChallenge,

	//-------------------------------
	// Fermeture de la Pause		| OK
	//-------------------------------
	Continue,

	//-------------------------------
	//Lancement Game
	//-------------------------------
	ExecuteCommandLaunchGame,
	
	GetLevelData,
	RefreshLevelData,
	RefreshRecord,
	RefreshStarsChallengeSuccess,
	getChallengeSucces,
	GetStarChallengeData,
	RefreshStarsChallenge,

	/// <summary>
	/// Many names come in pairs: an event and its Command counterpart, such as GameResult and
	/// GameResultCommand, or EndGame and EndGameCommand.
	/// </summary>
	GameResultCommand,
	GameResult,
	EndGame,
	EndGameCommand,
	RestartGame,
	RestartGameCommand,
	
	/// <summary>
	/// Revival events: a cost lookup and refresh, a bone-paid revival, a free revival, and closing
	/// the end game and second chance popups.
	/// </summary>
	GetCostRevivalCommand,
	RefreshCostRevival,
	RevivalBoneClick,
	CloseEndGamePopup,
	CloseSecondChancePopup,
	FreeRevival,
	BoneRevivalCommand,
	
	//Opengraph Event
	OpenGraph,
	NightmareInfoCommand,
	NewChallengeInfoCommand,
	NewItemCommand,
	LikeOrRateCommand,
	pushFBCommand,
	FirstConnexionFBCommand,
	
	SendOGRecord,

	// Auto push events
	ContinueButtonClick,
	/// <summary>
	/// Watch and Replay sit with ContinueButtonClick under the auto push events heading.
	/// </summary>
	WatchButtonClick,
	ReplayButtonClick,
	
	CloseContinueMiniPopup,
	
	DisplayEndGamePopup,
	CloseVideoRevivalMiniPopup
}
