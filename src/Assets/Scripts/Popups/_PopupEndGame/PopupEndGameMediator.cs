/*
 * Runs the end-of-game popup. OnRegister initializes the view and subscribes handlers on two
 * dispatchers. The view's dispatcher carries the popup's own events, which are mostly turned into
 * command events on the context dispatcher. The context dispatcher carries replies such as the
 * game result, the level data and the score and reward records, which are written back into the
 * view. Initialize then requests the result, level data, star-challenge data and revival cost. The
 * gameResult and levelConfig fields connect those replies to the star refresh methods, and
 * OnRemove removes every subscription made in OnRegister.
 */
using System;
using Branono.Services;
using Branono;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

public class PopupEndGameMediator : EventMediator {

	[Inject]
	public PopupEndGameView View{ set; get; }
	
	[Inject]
	public IPlayerData Data { set; get; }
	
	[Inject]
	public IGameController Game { set; get; }
	
	[Inject]
	public ISoundManager Sound { set; get; }
	[Inject]
	public ILevelData LevelData { set; get; }
	
	[Inject]
	public IFacebookAdapter Facebook { set; get; }
	/// <summary>
	/// Assigned only in LoadPopup. Until a GameResult event arrives it holds the enum's default
	/// value.
	/// </summary>
	GameResult gameResult;
	/// <summary>
	/// Assigned only in RefreshLevelData. It stays null until a RefreshLevelData event arrives.
	/// </summary>
	LevelConfig levelConfig;

	public override void OnRegister() {
		
		base.OnRegister();
		View.Initialize();
		// Listeners are added before Initialize dispatches its requests, so replies raised during
		// those dispatches reach LoadPopup and RefreshLevelData.
		dispatcher.AddListener(PopupEvents.GameResult, LoadPopup);
		View.dispatcher.AddListener(PopupEvents.EndGame, CallEndGameCommand);
		View.dispatcher.AddListener(PopupEvents.RestartGame, CallRestartGameCommand);
		dispatcher.AddListener(PopupEvents.RefreshLevelData, RefreshLevelData);
		dispatcher.AddListener(PopupEvents.RefreshCostRevival, RefreshCostRevival);
		View.dispatcher.AddListener(PopupEvents.RevivalBoneClick, LaunchRevivalBoneCommand);
		dispatcher.AddListener(PopupEvents.CloseEndGamePopup, ClosePopup);
		View.dispatcher.AddListener(PopupEvents.GetScoreRecord, OnCallCommandScoreRecordRefresh);
		View.dispatcher.AddListener(PopupEvents.GetRewardRecord, OnCallCommandRewardRefresh);
		dispatcher.AddListener(PopupEvents.RefreshRewardRecord , OnRefreshRewardRecord);
		dispatcher.AddListener(PopupEvents.RefreshScoreRecord , OnRefreshScoreRecord);
		View.dispatcher.AddListener(PopupEvents.SendOGRecord, OnSendOGRecord);
		View.dispatcher.AddListener(FBEvent.OG, OnOpenGraphReceived);

		Initialize ();
		
	}

	void OnSendOGRecord(IEvent evt) {
		int maxScore = ((int)evt.data);
		// When there is no Facebook login, the event ends here and the score in evt.data is
		// discarded.
		if(!Facebook.IsLoggedIn) {
			return;
		}
		// The localized template takes the score as {0} and the level id as {1}. For example, 1200
		// and level 4 fill both placeholders of the title.
		dispatcher.Dispatch(FBEvent.OG, new FacebookOpenGraphData(String.Format(ServiceLocator.Instance.Localization.Get("{0} meters in Level {1}"), maxScore, LevelData.LevelConfig.Id),ServiceLocator.Instance.Localization.Get("Beat your best score to win extra coins!"), "//game.example/spacedog3/images/opengraph/OG_REACH_HIGHSCORE.png", "//appcenter.example/links/go/id/62", Facebook.UserId, FBSettings.AppId, "spacedogjourney", "reach", "highscore", TranslationUtils.GetLocale()));
	}

	void OnOpenGraphReceived(IEvent evt) {
		// Re-raises the view's OG event unchanged on the context dispatcher.
		dispatcher.Dispatch(FBEvent.OG, evt.data);
	}
	
	void ExplicitOpenGraphResult(FBResult result) {
		Debug.Log(result.Error);
	}
	
	void Initialize() {
		// The stars are read just after these requests. RefreshStarsChallenge needs levelConfig,
		// and RefreshStarsChallengeSuccess needs gameResult, so both replies must have been
		// handled by the time those calls run.
		dispatcher.Dispatch(PopupEvents.GameResultCommand);
		dispatcher.Dispatch(PopupEvents.GetLevelData);
		dispatcher.Dispatch(PopupEvents.GetStarChallengeData);
		dispatcher.Dispatch(PopupEvents.GetCostRevivalCommand);

		RefreshStarsChallenge();
		RefreshStarsChallengeSuccess();
		
		// Paired with the SHOW_BANNER dispatch in ClosePopup.
		dispatcher.Dispatch (MediaEvent.HIDE_BANNER);
	}
	
	void OnCallCommandScoreRecordRefresh() {
		dispatcher.Dispatch(PopupEvents.GetScoreRecord);
	}
	
	void OnCallCommandRewardRefresh() {
		dispatcher.Dispatch(PopupEvents.GetRewardRecord);
	}
	
	void OnRefreshRewardRecord(IEvent evt) {
		View.RefreshRewardRecord((int)evt.data);
	}
	
	void OnRefreshScoreRecord(IEvent evt) {
		View.RefreshScoreRecord((int)evt.data);
	}

	void ClosePopup() {
		// Shows the banner again, undoing the HIDE_BANNER sent from Initialize.
		dispatcher.Dispatch(MediaEvent.SHOW_BANNER);
		View.ClosePopup();
	}
	
	void LaunchRevivalBoneCommand() {
		dispatcher.Dispatch(PopupEvents.BoneRevivalCommand);
	}
	
	void RefreshCostRevival(IEvent evt) {
	}
	
	void RefreshStarsChallengeSuccess() {
	
		// Only a NORMAL_WIN passes this run's first-time completions to AnimationStars. A
		// NIGHTMARE_WIN or a loss leaves only the static stars.
		if (gameResult == GameResult.NORMAL_WIN) {
			View.AnimationStars(Game.FirstTimeCompletedChallCount);
		}
		
	}
	
	void RefreshStarsChallenge() {
		// Static stars exclude those earned for the first time in this run. For example, with 3
		// stored stars and 1 first-time completion, RefreshStars gets 2.
		View.RefreshStars(Data.GetLevelStars(levelConfig.Id) - Game.FirstTimeCompletedChallCount);
	}

	void RefreshLevelData(IEvent evt) {
		levelConfig = ((LevelData)evt.data).LevelConfig;

		// Only challenges with a non-zero target are numbered. With Distance 0, Collectibles 20
		// and Checkpoints 3, collect becomes "Challenge1" and checkpoint becomes "Challenge2".
		int challengeCount = 0;
		
		if(levelConfig.Distance != 0) {
			challengeCount++;
			// A first time in this run gives (true, true, false). A success stored from earlier
			// gives true, false and whether this run completed it. Otherwise all three flags are
			// false. The same pattern repeats for collect and checkpoint.
			if (Game.IsChallengeFirstTimeComplete(ChallengeType.DISTANCE)) {
				View.UpdateDistance(levelConfig.Distance, "Challenge" + challengeCount, true, true, false);
			} else if(Data.HasSuccessChallenge(levelConfig.Id, ChallengeType.DISTANCE)) {
				View.UpdateDistance(levelConfig.Distance, "Challenge" + challengeCount, true, false, Game.IsChallengeComplete(ChallengeType.DISTANCE));
			} else {
				View.UpdateDistance(levelConfig.Distance, "Challenge" + challengeCount, false, false, false);
			}
		}

		if(levelConfig.Collectibles != 0) {
			challengeCount++;
			
			if (Game.IsChallengeFirstTimeComplete(ChallengeType.COLLECT)) {
				View.UpdateCollect(levelConfig.Collectibles, "Challenge" + challengeCount, true, true, false);
			} else if(Data.HasSuccessChallenge(levelConfig.Id, ChallengeType.COLLECT)) {
				View.UpdateCollect(levelConfig.Collectibles, "Challenge" + challengeCount, true, false, Game.IsChallengeComplete(ChallengeType.COLLECT));
			} else {
				View.UpdateCollect(levelConfig.Collectibles, "Challenge" + challengeCount, false, false, false);
			}
		}

		if(levelConfig.Checkpoints != 0) {
			challengeCount++;
			if (Game.IsChallengeFirstTimeComplete(ChallengeType.CHECKPOINT)) {
				View.UpdateCheckPoint(levelConfig.Checkpoints, "Challenge" + challengeCount, true, true, false);
			} else if(Data.HasSuccessChallenge(levelConfig.Id, ChallengeType.CHECKPOINT)) {
				View.UpdateCheckPoint(levelConfig.Checkpoints, "Challenge" + challengeCount, true, false, Game.IsChallengeComplete(ChallengeType.CHECKPOINT));
			} else {
				View.UpdateCheckPoint(levelConfig.Checkpoints, "Challenge" + challengeCount, false, false, false);
			}
		}
		
		// Equals the number of non-zero targets, from 0 to 3. In the example above it is 2.
		View.ChallengeCountByLevel = challengeCount;

	}

	void CallRestartGameCommand(){
		dispatcher.Dispatch (PopupEvents.RestartGameCommand);
	}
	
	void CallEndGameCommand(){
		dispatcher.Dispatch (PopupEvents.EndGameCommand);
	}

	void LoadPopup(IEvent evt) {
		gameResult = (GameResult)evt.data;
		
		// Both win kinds play the win effect and start the looping menu music. Any other result
		// plays the lose effect and stops the music.
		if (gameResult == GameResult.NIGHTMARE_WIN || gameResult == GameResult.NORMAL_WIN) {
			Sound.PlaySoundFX("win", false);
			Sound.PlayMusic("menuTheme", true);
		} else {
			Sound.PlaySoundFX("lose", false);
			Sound.StopMusicTheme();
		}

		View.DisplayContainer(gameResult);
	}

	public override void OnRemove() {
		// Each removal matches a listener added in OnRegister, on the same dispatcher with the
		// same handler, so no handler outlives the mediator.
		dispatcher.RemoveListener(PopupEvents.GameResult, LoadPopup);
		View.dispatcher.RemoveListener(PopupEvents.EndGame, CallEndGameCommand);
		View.dispatcher.RemoveListener(PopupEvents.RestartGame, CallRestartGameCommand);
		dispatcher.RemoveListener(PopupEvents.RefreshLevelData, RefreshLevelData);
		dispatcher.RemoveListener(PopupEvents.RefreshCostRevival, RefreshCostRevival);
		View.dispatcher.RemoveListener(PopupEvents.RevivalBoneClick, LaunchRevivalBoneCommand);
		dispatcher.RemoveListener(PopupEvents.CloseEndGamePopup, ClosePopup);
		View.dispatcher.RemoveListener(PopupEvents.GetScoreRecord, OnCallCommandScoreRecordRefresh);
		View.dispatcher.RemoveListener(PopupEvents.GetRewardRecord, OnCallCommandRewardRefresh);
		dispatcher.RemoveListener(PopupEvents.RefreshRewardRecord , OnRefreshRewardRecord);
		dispatcher.RemoveListener(PopupEvents.RefreshScoreRecord , OnRefreshScoreRecord);
		View.dispatcher.RemoveListener(PopupEvents.SendOGRecord, OnSendOGRecord);
		View.dispatcher.RemoveListener(FBEvent.OG, OnOpenGraphReceived);
		View.Clear();
		base.OnRemove();

	}
	
}
