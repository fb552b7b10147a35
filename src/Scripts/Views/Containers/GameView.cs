/*
 * Tracks one level run: its state, its distance, checkpoint and collectible counts, and which
 * level challenges were met. Initialize reads the saved record and challenge status, then
 * subscribes to the player's launch, stop, immobility, restart and distance events and to the data
 * counter event; Clear removes the same handlers. Distance and checkpoint counts are checked as
 * they change, but collectibles only when the player stops. Each newly met challenge grants soft
 * credits, may set a level star and raises OnChallengeComplete. Moving to OVER or END dispatches a
 * save request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using Branono;

public interface IGameController {

	event ChallengeCompleteEventHandler OnChallengeComplete;
	event StateChangedEventHandler OnStateChanged;

	GameResult Result { get; set; }
	GameState State { get; set; }
	ILevelData LevelData { get; set; }
	List<ChallengeType> CompletedChallenges { get; set; }
	int FirstTimeCompletedChallCount { get; set; }
	int RecordSoftCredits { get; }
	int ChallengeSoftCredits { get; set; }
	bool HasPendingChallenges { get; }
	int Distance { get; set; }
	int Collectibles { get; set; }
	int Checkpoints { get; set; }
	int Record { get; set; }
	bool HasCompletedAllChallenges { get; set; }
	bool IsChallengeComplete(ChallengeType type);
	bool IsChallengeFirstTimeComplete(ChallengeType type);
}

public enum GameState {
	LAUNCH,
	GAME,
	STOP,
	OVER,
	RESTART,
	FTU,
	FTU_END,
	ENDGAME,
	END,
	WHEEL,
	INIT
}

public class GameView : EventView, IGameController {

	public event ChallengeCompleteEventHandler OnChallengeComplete;
	public event StateChangedEventHandler OnStateChanged;

	public const string GameOver = "GameOver";

	[Inject]
	public IGamePlayer Player { get; set; }

	[Inject]
	public IPlayerData Data { get; set; }

	[Inject]
	public ILevelData LevelData { get; set; }
	
	[Inject]
	public ITransition Transition { get; set; }

	[Inject]
	public IBalancingData Balancing { get; set; }

	public GameResult Result { get; set; }

	public GameState State {
		get { 
			return state;
		}	
		set { 
			// Only a real change saves or notifies. The field starts at LAUNCH, the enum's zero
			// value, so the LAUNCH assignment in Initialize raises nothing on a fresh instance.
			if (state != value) {
				state = value;
				if (state == GameState.OVER || state == GameState.END) {
					// The save is dispatched before OnStateChanged, so listeners of the new state
					// run after the save request.
					dispatcher.Dispatch(DataEvents.SaveGameDatas);
				}
				if (OnStateChanged != null) {
					OnStateChanged(state);
				}
			}	
		}
	}

	public List<ChallengeType> CompletedChallenges { get; set; }

	public int FirstTimeCompletedChallCount { get; set; }

	/// <summary>
	/// Default rewards. LoadBalancingData can replace the completion, nightmare and record amounts,
	/// but never the repeat amount of 1.
	/// </summary>
	public int challengeCompletionSoftCredits = 25;
	public int challengeRepeatSoftCredits = 1;
	public int nightmareSoftCredits = 70;
	public int recordSoftCredits = 20;

	public int RecordSoftCredits {
		get {
			return recordSoftCredits;
		}
	}

	public int ChallengeSoftCredits {
		get {
			return challengeCompletionSoftCredits;
		}
		set {
			challengeCompletionSoftCredits = value;	
		}
	}
	
	public bool HasPendingChallenges {
		get {
			// Requires Initialize to have created the list.
			return (CompletedChallenges.Count > 0);
		}
	}

	private GameState state;
	private List<ChallengeType> firstTimeCompleteChallenges;
	/// <summary>
	/// Set the first time the distance beats Record. Nothing in this class resets it, so the RECORD
	/// event fires at most once per instance.
	/// </summary>
	private bool isRecordWin;

	public int Distance { get; set; }

	public int Collectibles { get; set; }

	public int Checkpoints { get; set; }

	public int Record { get; set; }

	public bool HasCompletedAllChallenges { get; set; }

	public void Initialize() {
		LoadBalancingData();
		Data.OldStars = Data.Stars;
		CompletedChallenges = new List<ChallengeType>();
		firstTimeCompleteChallenges = new List<ChallengeType>();
		HasCompletedAllChallenges = Data.HasCompletedAllChallenges(LevelData.LevelConfig.Id);
		Record = Data.GetLevelRecord(LevelData.LevelConfig.Id);
		// A level with no saved record uses its configured distance as the bar. A record of 0 and
		// a distance of 500 give Record 500, so RECORD fires only past 500.
		Record = (Record == 0)? LevelData.LevelConfig.Distance : Record;
		State = GameState.LAUNCH;
		Player.OnLaunch += OnPlayerLaunched;
		Player.OnStop += OnPlayerStopped;
		Player.OnImmobility += OnPlayerImmobility;
		Player.OnRestart += OnPlayerRestarted;
		Player.OnDistanceUpdated += OnPlayerDistanceUpdated;
		Data.OnCounterUpdated += OnDataCounterUpdated;
		Data.CheckpointPassed = 0;
	}

	void LoadBalancingData() {
		if (Balancing.IsFilled) {
			challengeCompletionSoftCredits = Balancing.ChallengeSoftCreditReward;
			nightmareSoftCredits = Balancing.NightmareSoftCreditReward;
			recordSoftCredits = Balancing.RecordSoftCreditReward;
		}
	}

	private void OnPlayerDistanceUpdated(float distance) {
		Distance = (int)distance;
		SendDistanceChallenge(Distance);
	}

	private void SendDistanceChallenge(int value) {
		// Nightmare levels skip both the distance challenge and the record check.
		if (!LevelData.HasNightmare) {
			if (!HasCompletedAllChallenges) {
				if (LevelData.LevelConfig.Distance > 0) {
					// Reaching the exact target counts: a target of 300 fires at distance 300.
					// Repeat calls on later updates are absorbed by the Contains check in
					// SendChallengeCompleteEvent.
					if (value >= LevelData.LevelConfig.Distance) {
						SendChallengeCompleteEvent(ChallengeType.DISTANCE, LevelData.LevelConfig.Distance);
					}
				}
			}

			// The record event goes only to listeners. It is not added to CompletedChallenges and
			// grants no credits here.
			if (!isRecordWin && value > Record) {
				isRecordWin = true;
				if (OnChallengeComplete != null) {
					OnChallengeComplete (ChallengeType.RECORD, value);
				}
			}
		}
	}

	private void SendCollectibleChallenge(int value) {
		if (!HasCompletedAllChallenges && !LevelData.HasNightmare) {
			if (LevelData.LevelConfig.Collectibles > 0) {
				if (value >= LevelData.LevelConfig.Collectibles) {
					SendChallengeCompleteEvent(ChallengeType.COLLECT, LevelData.LevelConfig.Collectibles);
				}
			}
		}
	}

	private void SendCheckpointChallenge(int value) {
		if (!HasCompletedAllChallenges && !LevelData.HasNightmare) {
			if (LevelData.LevelConfig.Checkpoints > 0) {
				if (value >= LevelData.LevelConfig.Checkpoints) {
					SendChallengeCompleteEvent(ChallengeType.CHECKPOINT, LevelData.LevelConfig.Checkpoints);	
				}
			}
		}
	}

	private void OnDataCounterUpdated(string dataName, int value) {
		switch(dataName) {
			// The challenge is checked with the new value before the property is stored. "birds"
			// only stores the count, which OnPlayerStopped checks later; other names are ignored.
			case "checkpoints":
				SendCheckpointChallenge(value);
				Checkpoints = value;
			break;
			case "birds":
				Collectibles = value;
			break;
		}
	}

	public bool IsChallengeComplete(ChallengeType type) {
		foreach (ChallengeType challenge in CompletedChallenges) {
			if (challenge == type) {
				return true;
			}
		}
		return false;
	}

	public bool IsChallengeFirstTimeComplete(ChallengeType type) {
		foreach (ChallengeType challenge in firstTimeCompleteChallenges) {
			if (challenge == type) {
				return true;
			}
		}
		return false;
	}

	private void SendChallengeCompleteEvent(ChallengeType type, int value) {
		// This guard makes each challenge count once per run, however often its threshold is
		// passed.
		if (!CompletedChallenges.Contains(type)) {
			if (!Data.HasSuccessChallenge(LevelData.LevelConfig.Id, type)) {
				firstTimeCompleteChallenges.Add(type);
				FirstTimeCompletedChallCount++;
			}
			CompletedChallenges.Add(type);
			// With the defaults, a challenge never won before sets the level star, grants 25
			// credits and counts as first-time, while one already recorded grants 1 credit. This
			// check runs before SetLevelStar, so the branch agrees with the first-time test above.
			if (Data.HasSuccessChallenge(LevelData.LevelConfig.Id, type)) {
				Data.UpdateSoftCredit(challengeRepeatSoftCredits);
			} else {
				Data.SetLevelStar(LevelData.LevelConfig.Id, type, false);
				Data.UpdateSoftCredit(challengeCompletionSoftCredits);
			}
			if (OnChallengeComplete != null) {
				OnChallengeComplete (type, value);
			}
		}
	}

	private void OnPlayerRestarted() {
		State = GameState.GAME;
	}

	private void OnPlayerLaunched() {
		// Counters are reset before entering GAME; a restart keeps them.
		Data.ResetCounterLevelData ();
		State = GameState.GAME;
	}

	private void OnPlayerStopped() {
		SendCollectibleChallenge (Collectibles);
		State = GameState.STOP;
	}

	private void OnPlayerImmobility() {
		// GameOver is dispatched before the state change, so its handlers run before the save
		// request and OnStateChanged.
		dispatcher.Dispatch(GameOver);
		State = GameState.OVER;
	}

	public void Clear() {
		Player.OnLaunch -= OnPlayerLaunched;
		Player.OnStop -= OnPlayerStopped;
		Player.OnImmobility -= OnPlayerImmobility;
		Player.OnRestart -= OnPlayerRestarted;
		Player.OnDistanceUpdated -= OnPlayerDistanceUpdated;
		Data.OnCounterUpdated -= OnDataCounterUpdated;
	}
}
