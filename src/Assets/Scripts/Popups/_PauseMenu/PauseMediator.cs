/*
 * Mediates the pause popup by forwarding view button events as context events and feeding the
 * replies back into the view. OnRegister asks for level data and sound settings, and the answers
 * arrive as RefreshLevelData, RefreshStateMusic and RefreshStateSoundFx. Sound toggles are not
 * applied here; they are sent on as update requests, and the view changes only when the refresh
 * event comes back. A RefreshRecord reply switches the popup to record display, which hides
 * challenge rows on any later level data. OnRemove detaches each listener that OnRegister added.
 */
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

public class PauseMediator : EventMediator {
	[Inject]
	public PausePopupView View{ set; get; }

	[Inject]
	public ISoundManager Sound { set; get; }

	[Inject]
	public IPlayerData Data { set; get; }
	
	[Inject]
	public IInputController InputController { set; get; }

	/// <summary>
	/// Set the first time a record is shown and never reset, so from then on OnRefreshLevelData
	/// skips the challenge rows.
	/// </summary>
	private bool isDisplayingRecord = false;
	
	public override void OnRegister() {
		base.OnRegister();
		View.Initialize();

		View.dispatcher.AddListener(PopupEvents.ClickSwitchSoundFxPause, OnSwitchSoundFx);
		View.dispatcher.AddListener(PopupEvents.ClickSwitchMusicPause, OnSwitchMusic);
		dispatcher.AddListener(PopupEvents.RefreshStateMusic, OnRefreshMusic);
		dispatcher.AddListener(PopupEvents.RefreshStateSoundFx, OnRefreshSoundFx);
		dispatcher.AddListener(PopupEvents.RefreshLevelData, OnRefreshLevelData);
		View.dispatcher.AddListener(PopupEvents.RestartGame, CallRestartGameCommand);
		View.dispatcher.AddListener(PopupEvents.EndGame, CallEndGameCommand);
		View.dispatcher.AddListener(PopupEvents.ClosePausePopup, OnClosePause);
		dispatcher.AddListener(PopupEvents.RefreshRecord, OnRefreshRecord);

		// The data requests go out only after every listener is attached, so replies delivered
		// during Dispatch are not missed.
		dispatcher.Dispatch (PopupEvents.GetLevelData);
		dispatcher.Dispatch (PopupEvents.GetSoundsSettings);
		
		dispatcher.Dispatch (MediaEvent.HIDE_BANNER);
	}

	void CallEndGameCommand(){
		dispatcher.Dispatch (PopupEvents.EndGameCommand);
	}
	
	void CallRestartGameCommand(){
		dispatcher.Dispatch (PopupEvents.RestartGameCommand);
	}

	private void OnClosePause() {
		InputController.Clear();
		
		// Destroys the parent object, which takes down the whole popup and not just this
		// mediator's object.
		GameObject.Destroy(transform.parent.gameObject);
		// Re-sent on the context dispatcher so listeners outside the view learn that the pause
		// popup closed.
		dispatcher.Dispatch(PopupEvents.ClosePausePopup);
		
		dispatcher.Dispatch (MediaEvent.SHOW_BANNER);
	}

	private void OnRefreshMusic(IEvent evt) {
		View.UpdateMusic((bool)evt.data);
	}
	
	void OnSwitchSoundFx() {
		dispatcher.Dispatch(PopupEvents.UpdateStateSoundFx);
	}
	
	private void OnRefreshSoundFx(IEvent evt) {
		View.UpdateSoundFX((bool)evt.data);
	}
	
	void OnSwitchMusic() {
		dispatcher.Dispatch(PopupEvents.UpdateStateMusic);
	}

	private void OnRefreshRecord(IEvent evt) {
		View.DisplayRecordInfo((int)evt.data);
		isDisplayingRecord = true;
	}
	
	private void OnRefreshLevelData(IEvent evt) {
	
		LevelConfig config = ((LevelData)evt.data).LevelConfig;
				//if it is the nightmare night so I don't need to display the challenges.
		if(((LevelData)evt.data).HasNightmare) {
			View.DisplayNightmareInfo();
		} else if(!isDisplayingRecord) {
			// Numbers only the challenges that exist. For example, Distance 0, Collectibles 5 and
			// Checkpoints 3 fill Challenge1 with the collect row and Challenge2 with the
			// checkpoint row.
			int challengeCount = 0;
			
			// A zero target means the level has no such challenge, so its row is left untouched.
			if(config.Distance != 0) {
				challengeCount++;
				View.UpdateDistance(config.Distance, "Challenge" + challengeCount, Data.HasSuccessChallenge(config.Id, ChallengeType.DISTANCE));
			}
			
			if(config.Collectibles != 0) {
				challengeCount++;
				View.UpdateCollect(config.Collectibles, "Challenge" + challengeCount, Data.HasSuccessChallenge(config.Id, ChallengeType.COLLECT));
			}
			
			if(config.Checkpoints != 0) {
				challengeCount++;
				View.UpdateCheckPoint(config.Checkpoints, "Challenge" + challengeCount, Data.HasSuccessChallenge(config.Id, ChallengeType.CHECKPOINT));
			}
		}

	}

	/// <summary>
	/// Removes each listener from the same dispatcher it was added to before clearing the view and
	/// calling the base removal.
	/// </summary>
	public override void OnRemove() {
		
		View.dispatcher.RemoveListener(PopupEvents.ClickSwitchSoundFxPause, OnSwitchSoundFx);
		View.dispatcher.RemoveListener(PopupEvents.ClickSwitchMusicPause, OnSwitchMusic);
		dispatcher.RemoveListener(PopupEvents.RefreshStateMusic, OnRefreshMusic);
		dispatcher.RemoveListener(PopupEvents.RefreshStateSoundFx, OnRefreshSoundFx);
		dispatcher.RemoveListener(PopupEvents.RefreshLevelData, OnRefreshLevelData);
		View.dispatcher.RemoveListener(PopupEvents.RestartGame, CallRestartGameCommand);
		View.dispatcher.RemoveListener(PopupEvents.EndGame, CallEndGameCommand);
		View.dispatcher.RemoveListener(PopupEvents.ClosePausePopup, OnClosePause);
		dispatcher.RemoveListener(PopupEvents.RefreshRecord, OnRefreshRecord);
		View.Clear();
		base.OnRemove();
	}

}
