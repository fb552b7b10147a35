/*
 * Connects the challenge popup view to the event bus. On registration it initializes the view,
 * subscribes to view and bus events, and then requests level and star-challenge data. The replies
 * arrive as refresh events that fill the view. Continue plays a sound, tracks an event and asks
 * for the garage popup. Open graph events from the view are re-dispatched on the bus. OnRemove
 * unsubscribes and clears the view.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Facebook;
using Branono.Services;

public class ChallengePopupMediator : EventMediator
{
	#region PROPERTIES
	[Inject]
	public ChallengePopupView View { get; set; }

	[Inject]
	public IPlayerData Data { get; set; }

	[Inject]
	public ISoundManager Sound { get; set; }

	/// <summary>
	/// Set once a record has been shown and passed to EnableChallenges on later level refreshes;
	/// never reset here.
	/// </summary>
	private bool isDisplayingRecord = false;
	#endregion

	#region STRANGE METHODS
	public override void OnRegister ()
	{
		base.OnRegister ();
		
		View.Initialize();
		
		View.dispatcher.AddListener (PopupEvents.Continue, OnContinue);
		View.dispatcher.AddListener(FBEvent.OG, OnOpenGraphReceived);
		dispatcher.AddListener (PopupEvents.RefreshLevelData, OnRefreshLevelData);
		dispatcher.AddListener (PopupEvents.RefreshStarsChallenge, OnRefreshStarsChallenge);
		dispatcher.AddListener(PopupEvents.RefreshRecord, OnRefreshRecord);
		
		// Listeners are added first so replies sent during these dispatches reach the handlers.
		InitLevelData();
	}
	
	private void OnOpenGraphReceived(IEvent evt)
	{
		dispatcher.Dispatch(FBEvent.OG, evt.data);
	}

	private void InitLevelData ()
	{
		dispatcher.Dispatch (PopupEvents.GetLevelData);
		dispatcher.Dispatch (PopupEvents.GetStarChallengeData);
	}

	private void OnContinue ()
	{
		Sound.PlaySoundFX ("btnPlay", false);
		Branono.ServiceLocator.Instance.Insights.TrackEvent(150041);
		dispatcher.Dispatch (PopupEvents.DisplayGaragePopup, true);
	}

	private void OnRefreshRecord (IEvent evt)
	{
		View.DisplayRecord((int)evt.data);
		isDisplayingRecord = true;
	}

	private void OnRefreshLevelData (IEvent evt)
	{
		LevelConfig level = (evt.data as LevelData).LevelConfig;
		// Challenges are enabled only when the level has no nightmare mode.
		View.EnableChallenges(!(evt.data as LevelData).HasNightmare, isDisplayingRecord);
		// Only nonzero goals take a slot, numbered in order. For example, distance 0, collectibles
		// 5 and checkpoints 3 fill "Challenge1" with collect and "Challenge2" with checkpoints,
		// giving a count of 2.
		int challengeCount = 0; 
		View.UpdateIDLevel(level.Id);

		if(level.Distance != 0)
		{
			challengeCount++;
			View.UpdateDistance(level.Distance, "Challenge"+challengeCount, Data.HasSuccessChallenge(level.Id, ChallengeType.DISTANCE));
		}
		
		if(level.Collectibles != 0)
		{
			challengeCount++;
			View.UpdateCollect(level.Collectibles, "Challenge"+challengeCount, Data.HasSuccessChallenge(level.Id, ChallengeType.COLLECT));
		}

		if(level.Checkpoints != 0)
		{
			challengeCount++;
			View.UpdateCheckPoint(level.Checkpoints, "Challenge"+challengeCount, Data.HasSuccessChallenge(level.Id, ChallengeType.CHECKPOINT));
		}
		
		View.ChallengeCountByLevel= challengeCount;

	}

	private void OnRefreshStarsChallenge (IEvent evt)
	{
		int data = (int) evt.data;
		View.RefreshStars (data);
		dispatcher.AddListener (PopupEvents.RefreshRecord, OnRefreshRecord);
	}

	public override void OnRemove ()
	{
		View.dispatcher.RemoveListener (PopupEvents.Continue, OnContinue);
		View.dispatcher.RemoveListener(FBEvent.OG, OnOpenGraphReceived);
		dispatcher.RemoveListener (PopupEvents.RefreshLevelData, OnRefreshLevelData);
		dispatcher.RemoveListener (PopupEvents.RefreshStarsChallenge, OnRefreshStarsChallenge);
		dispatcher.RemoveListener(PopupEvents.RefreshRecord, OnRefreshRecord);

		View.Clear ();
		base.OnRemove ();
	}
	#endregion
}
