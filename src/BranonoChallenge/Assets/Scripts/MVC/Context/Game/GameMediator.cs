/*
 * Drives the end of a level run. It listens for the view's GameOver event and picks a result and
 * popup from the player's state, the level data and the completed challenges. Along the way it
 * stores stars, records and soft credits in player data. A win flows from the end-game popup to
 * the reward wheel and then to a reward popup, which loops back to the wheel or continues to the
 * menu; a loss goes to the continue mini popup, then possibly a video revival popup, then the
 * end-game popup. The transition's fade-out re-enables input and its fade-in loads MenuScene, so
 * the exits all end in Transition.FadeIn, and OnRemove undoes the listeners added in OnRegister.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

public class GameMediator : EventMediator
{
    [Inject]
    public ISoundManager Sound { get; set; }

    [Inject]
    public GameView View { get; set; }

    [Inject]
    public IGamePlayer Player { get; set; }

    [Inject]
    public IPlayerData Data { get; set; }

    [Inject]
    public IPopupContainer Popup { get; set; }

    [Inject]
    public ILevelData LevelData { get; set; }

    [Inject]
    public ITransition Transition { get; set; }

    [Inject]
    public IMediaModel MediaModel { get; set; }

    [Inject]
    public IParseTracker ParseTracker { get; set; }

    [Inject]
    public IInputController InputController { get; set; }

    private const string PREFAB_WHEEL = "Prefabs/Popups/WheelPopup";

    /// <summary>
    /// Set once a free revival is granted; afterwards no video check is requested and no video
    /// revival is offered.
    /// </summary>
    private bool hasUsedSecondChance { get; set; }

    /// <summary>
    /// Last value received through VideoEvent.RefreshAvailability; false until one arrives.
    /// </summary>
    private bool hasVideoAvailable { get; set; }

    /// <summary>
    /// True only when the loaded scene is FTUScene, which makes OnGameOver use the FTU rules
    /// instead of the result logic.
    /// </summary>
    private bool isRunningFTU;

	/// <summary>
	/// Parent object of the current wheel popup, destroyed once a reward popup appears.
	/// </summary>
	private GameObject wheel;

	/// <summary>
	/// Star count the level had when this mediator registered; OnContinue compares it with the
	/// count after play.
	/// </summary>
	private int challengeCount;

	public override void OnRegister()
    {
        View.Initialize();

        // Input stays off until the transition's fade-out finishes, see OnFadeOutFinished.
        InputController.IsDisabled = true;

        Transition.OnFadeOutFinished += OnFadeOutFinished;
        Transition.OnFadeInFinished += OnFadeInFinished;

		dispatcher.AddListener(VideoEvent.RefreshAvailability, OnRefreshVideoAvailability);

		dispatcher.AddListener(PopupEvents.FreeRevival, OnFreeRevival);

		dispatcher.AddListener(PopupEvents.InstantiateVideoRevivalMiniPopup, OnVideoRevivalInstantiation);

		dispatcher.AddListener(PopupEvents.DisplayEndGamePopup, OnDisplayEndGamePopup);

        View.dispatcher.AddListener(DataEvents.SaveGameDatas, OnSaveGameDatas);

        View.dispatcher.AddListener("GameOver", OnGameOver);

        dispatcher.Dispatch(SoundEvents.PLAY_MUSIC, "ambianceTheme");

        isRunningFTU = (Application.loadedLevelName == "FTUScene");

		challengeCount = Data.GetLevelStars (LevelData.LevelConfig.Id);
    }

	/// <summary>
	/// The continue button here goes straight to OnContinue, skipping the wheel.
	/// </summary>
	private void OnDisplayEndGamePopup()
	{
		PopupEndGameView endGamePopup = Popup.InstantiatePopup(PopupEvents.InstantiateEndGamePopup) as PopupEndGameView;

		endGamePopup.OnContinueButtonClicked += this.OnContinue;
	}

	/// <summary>
	/// Reached after the continue mini popup is closed: offers a video revival only if no second
	/// chance was used and a video was reported available, otherwise shows the end-game popup.
	/// </summary>
	private void OnVideoRevivalInstantiation()
	{
		if (!hasUsedSecondChance && hasVideoAvailable)
		{
			Popup.InstantiatePopup(PopupEvents.InstantiateVideoRevivalMiniPopup);
		}
		else
		{
			OnDisplayEndGamePopup();
		}
	}

	private void OnFreeRevival()
	{
		hasUsedSecondChance = true;
		hasVideoAvailable = false;
	}

    /// <summary>
    /// Nightmare path: pays the view's nightmare soft credits, sets NIGHTMARE_WIN, resets nightmare
    /// state and sends the continue button to the wheel; challenges and best score are not
    /// processed here.
    /// </summary>
    private EventView SetupGameOverWithSuccessfulNightmare()
    {
        PopupEndGameView endGamePopup = Popup.InstantiatePopup(PopupEvents.InstantiateEndGamePopup) as PopupEndGameView;
        Data.UpdateSoftCredit(View.nightmareSoftCredits);
        endGamePopup.OnContinueButtonClicked += this.OnWheelQuery;
        View.Result = GameResult.NIGHTMARE_WIN;
        Data.ResetNightmare();
		return endGamePopup;
    }

    private void ValidateCompletedChallenges()
    {
       // List position gives the digit reported for a challenge: DISTANCE 1, COLLECT 2, CHECKPOINT
       // 3; any other type gives IndexOf -1 plus 1, so 0.
       List<ChallengeType> challengeType = new List<ChallengeType>{ChallengeType.DISTANCE, ChallengeType.COLLECT, ChallengeType.CHECKPOINT};
       string missingChallenges = string.Empty;

       foreach (ChallengeType type in View.CompletedChallenges)
        {
            // The check runs before SetLevelStar, so only challenges not yet stored as successful
            // add a digit; newly completing COLLECT and CHECKPOINT builds "23".
            if (!Data.HasSuccessChallenge(LevelData.LevelConfig.Id, type))
            {
                missingChallenges += (challengeType.IndexOf(type)+1);
            }
            // When SetLevelStar returns true, an event numbered 60000 plus the level id is
            // tracked, e.g. 60007 for level 7.
            if (Data.SetLevelStar(LevelData.LevelConfig.Id, type, true))
            {
                Branono.ServiceLocator.Instance.Insights.TrackEvent(60000 + LevelData.LevelConfig.Id);   
            }
        }

        if (!string.IsNullOrEmpty(missingChallenges))
        {
            Branono.ServiceLocator.Instance.Insights.TrackEvent(46000, Branono.InsightsTextDatasBuilder.Build(missingChallenges));
        }
    }

    private EventView SetupGameOverWithNormalWin()
    {
        // Tracked as distance-collectibles-checkpoints, e.g. "1200-35-2".
        string trackDatas = string.Format("{0}-{1}-{2}", View.Distance, View.Collectibles, View.Checkpoints);
        View.Result = GameResult.NORMAL_WIN;
        Branono.ServiceLocator.Instance.Insights.TrackEvent(46001, Branono.InsightsTextDatasBuilder.Build(trackDatas));
		PopupEndGameView popup = Popup.InstantiatePopup(PopupEvents.InstantiateEndGamePopup) as PopupEndGameView;
		popup.OnContinueButtonClicked += this.OnWheelQuery;
        return popup;
    }

    private EventView SetupGameOverWithNormalLose()
    {
        string trackDatas = string.Format("{0}-{1}-{2}", View.Distance, View.Collectibles, View.Checkpoints);
        View.Result = GameResult.NORMAL_LOSE;
        Branono.ServiceLocator.Instance.Insights.TrackEvent(50000, Branono.InsightsTextDatasBuilder.Build(trackDatas));

        // A loss pays nothing and opens the continue mini popup, which leads into the revival
        // flow.
        return Popup.InstantiatePopup(PopupEvents.InstantiateContinueMiniPopup);
    }

    private bool HasCompletedChallenge()
    {
        // True as soon as any of these three types is in the view's completed list; other types
        // are ignored.
        ChallengeType[] types = {ChallengeType.DISTANCE, ChallengeType.COLLECT, ChallengeType.CHECKPOINT};
        
        foreach (ChallengeType type in types)
        {
            if (View.CompletedChallenges.Contains(type))
            {
                return true;
            }
        }
        return false;
    }

	private EventView SetupGameOverWithStandardChallenges()
	{
		if (!HasCompletedChallenge())
		{
			return SetupGameOverWithNormalLose();
		}
		return SetupGameOverWithNormalWin();
	}

    /// <summary>
    /// With all challenges done the run becomes a record attempt: beating the stored record pays
    /// RecordSoftCredits and leads to the wheel, anything else is RECORD_LOSE with the continue
    /// popup.
    /// </summary>
    private EventView SetupGameOverWithRecordChallenge()
    {
        if (View.Distance > View.Record)
        {
            Data.UpdateSoftCredit(View.RecordSoftCredits);
            View.Result = GameResult.RECORD_WIN;
            PopupEndGameView popup =  Popup.InstantiatePopup(PopupEvents.InstantiateEndGamePopup) as PopupEndGameView;
            popup.OnContinueButtonClicked += this.OnWheelQuery;
            return popup;
        }
        View.Result = GameResult.RECORD_LOSE;
        return Popup.InstantiatePopup(PopupEvents.InstantiateContinueMiniPopup);
    }

    private void UpdateLevelBestScore()
    {
        if (View.Distance > View.Record)
        {
            Data.SetLevelRecord(LevelData.LevelConfig.Id, View.Distance);
        }
    }


    private void OnGameOver()
    {
        if (!hasUsedSecondChance)
        {
            // The answer comes back through VideoEvent.RefreshAvailability and is read later by
            // OnVideoRevivalInstantiation.
            dispatcher.Dispatch(VideoEvent.CheckAvailability);
        }

        if (isRunningFTU)
        {
            // In the FTU scene only a crash before StateRunXM shows a popup; other FTU game overs
            // show nothing here.
            if (Player.HasCrashed && Data.CurrentStateFTU < FTUState.StateRunXM)
            {
                Popup.InstantiatePopup(PopupEvents.InstantiateFTUPopup);
                View.Result = GameResult.FTU_LOSE;
            }
        }
        else if (!Player.HasBeenCaught)
        {
            MonoBehaviour popupView = null;

            if (LevelData.HasNightmare)
            {
                popupView = SetupGameOverWithSuccessfulNightmare();
            }
            else
            {
            	// Stars are stored before the popup is chosen.
            	ValidateCompletedChallenges();
                
                if (View.HasCompletedAllChallenges)
                {
                    popupView = SetupGameOverWithRecordChallenge();
                }
                else
                {
                    popupView = SetupGameOverWithStandardChallenges();
                }
                
                // Best distance is saved on every non-nightmare run, win or lose.
                UpdateLevelBestScore();
            }

			// The popup's parent is hidden and shown again after 2 seconds; skipped when no popup
			// view was returned.
			if (popupView != null)
			{
				StartCoroutine(DelayedEndGamePopup(popupView.transform.parent.gameObject));
			}
        }
        else
        {
            // A caught player gets no popup; after 2 seconds the banner is removed and the fade-in
            // leads to the menu.
            StartCoroutine(DelayedTransition());
        }
    }

    private void OnWheelQuery()
    {
        View.State = GameState.WHEEL;

        // Clears the end-game or reward popup before the wheel opens; a reward popup's spin button
        // comes back here for another spin.
        Popup.CloseAll();

        WheelView popup = Popup.InstantiatePopup(PopupEvents.InstantiateWheelPopup) as WheelView;

        if (popup != null)
        {
            popup.OnActivation += this.OnWheelActivated;
            // Kept so DelayedRewardPopup can destroy the wheel once its reward popup appears.
            wheel = popup.transform.parent.gameObject;
        }
    }

    private void OnWheelActivated(RewardType rewardType, int rewardValue)
    {
        RewardPopupView rewardView = Popup.InstantiatePopup(PopupEvents.InstantiateRewardPopup) as RewardPopupView;

        if (rewardView != null)
        {
            rewardView.RewardData = new RewardData(rewardType, rewardValue);
            rewardView.OnSpinButtonClicked += this.OnWheelQuery;
            rewardView.OnHomeButtonClicked += this.OnContinue;

            StartCoroutine(DelayedRewardPopup(rewardView.transform.parent.gameObject));
        }
    }

    private void OnContinue()
    {
        View.State = GameState.END;

		MediaModel.DidPlayLevel(this.LevelData.LevelConfig.Id);

		dispatcher.Dispatch(AdjustEvent.TRACK_LEVEL);

        dispatcher.Dispatch(MediaEvent.DESTROY_BANNER);

		// True only when the view's all-challenges flag differs from the stored one for this
		// level: view true and stored false gives true, both true gives false.
		Data.HasCompletedLevel = (View.HasCompletedAllChallenges != Data.HasCompletedAllChallenges(this.LevelData.LevelConfig.Id));
		// Reports reaching the level only when it earns its first star: 0 stars at registration
		// and at least one now.
		if (challengeCount == 0)
		{
			if (Data.GetLevelStars(this.LevelData.LevelConfig.Id) > 0)
			{
				ParseTracker.TrackReachLevel(this.LevelData.LevelConfig.Id);
			}
		}
		ParseTracker.TrackStars(Data.Stars);

        // Fade-in completion loads MenuScene through OnFadeInFinished.
        Transition.FadeIn();

        Sound.FadeAudio(false, 1f);
    }

	private IEnumerator DelayedTransition()
    {
        yield return new WaitForSeconds(2f);

        dispatcher.Dispatch(MediaEvent.DESTROY_BANNER);

        Transition.FadeIn();
    }

    /// <summary>
    /// Hides the reward popup for 0.5 seconds, then destroys the wheel and shows the reward, so the
    /// two never appear together.
    /// </summary>
    private IEnumerator DelayedRewardPopup(GameObject view)
    {
        view.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        Destroy(this.wheel);

        view.SetActive(true);
    }

	private IEnumerator DelayedEndGamePopup(GameObject view)
	{
		view.SetActive (false);

		yield return new WaitForSeconds (2);

		view.SetActive (true);
	}

    private void OnRefreshVideoAvailability(IEvent evt)
    {
        hasVideoAvailable = (bool)evt.data;
    }

    /// <summary>
    /// Relays the view's save request to the context-wide dispatcher.
    /// </summary>
    private void OnSaveGameDatas()
    {
        dispatcher.Dispatch(DataEvents.SaveGameDatas);
    }

    private void OnFadeInFinished()
    {
        Application.LoadLevel("MenuScene");
    }

    private void OnFadeOutFinished()
    {
        InputController.IsDisabled = false;
        dispatcher.Dispatch(MediaEvent.CREATE_BANNER);
    }

    /// <summary>
    /// Undoes each subscription made in OnRegister so the transition and dispatchers keep no
    /// handlers for this mediator.
    /// </summary>
    public override void OnRemove()
    {
        Transition.OnFadeOutFinished -= OnFadeOutFinished;
        Transition.OnFadeInFinished -= OnFadeInFinished;

        dispatcher.RemoveListener(VideoEvent.RefreshAvailability, OnRefreshVideoAvailability);

        dispatcher.RemoveListener(PopupEvents.FreeRevival, OnFreeRevival);

        dispatcher.RemoveListener(PopupEvents.InstantiateVideoRevivalMiniPopup, OnVideoRevivalInstantiation);

        dispatcher.RemoveListener(PopupEvents.DisplayEndGamePopup, OnDisplayEndGamePopup);

        View.dispatcher.RemoveListener(DataEvents.SaveGameDatas, OnSaveGameDatas);

        View.dispatcher.RemoveListener("GameOver", OnGameOver);

        View.Clear();
    }
}
