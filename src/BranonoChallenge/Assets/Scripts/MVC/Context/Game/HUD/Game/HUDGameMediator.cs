/*
 * Feeds the in-game HUD view from three sources: player-data and game events for collected count,
 * checkpoint and distance; challenge and perfect-launch events that show pop labels; and a
 * request/reply chain on the context dispatcher. OnRegister dispatches GetLevelData, the
 * RefreshLevelData handler sets up the view and dispatches GetRecord with the level id, and the
 * RefreshRecord handler sets the record. OnRemove undoes every subscription before clearing the
 * view.
 */
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

public class HUDGameMediator : EventMediator
{
    [Inject]
    public HUDGameView View { get; set; }

    [Inject]
    public IPlayerData PlayerData { get; set; }

    [Inject]
    public IGamePlayer Game { get; set; }

    [Inject]
    public IGameController GameController { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();

        View.Initialize();

		dispatcher.AddListener(HUDGameEvent.RefreshLevelData, OnRefreshLevelData);

		dispatcher.AddListener(HUDGameEvent.RefreshRecord, OnRefreshRecord);

		dispatcher.AddListener(HUDGameEvent.FailCheckpoint, OnFailChallengeCheckpoint);

        // The listeners are attached above before this request, so a RefreshLevelData reply
        // dispatched during the call is still caught.
        dispatcher.Dispatch(HUDGameEvent.GetLevelData);

        PlayerData.OnCollectChanged += this.UpdateCollect;
        PlayerData.OnCheckpointChanged += this.UpdateCheckpoint;
        Game.OnDistanceUpdated += this.UpdateDistance;

        GameController.OnChallengeComplete += OnChallengeComplete;
        Game.OnSuccessPerfectLaunch += OnSuccessPerfectLaunch;

        // Reset on each registration, so the checkpoint-lost label shows at most once per
        // registration however many FailCheckpoint events arrive.
        wasAlreadyDisplayed = false;
    }

    private bool wasAlreadyDisplayed { get; set; }

    private void OnFailChallengeCheckpoint()
    {
        if (!wasAlreadyDisplayed)
        {
            wasAlreadyDisplayed = true;
            View.ShowPopLabel(Branono.ServiceLocator.Instance.Localization.Get("Checkpoint challenge lose!"), new Color32(41, 39, 63, 255));
        }
    }

    private void OnSuccessPerfectLaunch()
    {
        View.ShowPopLabel(Branono.ServiceLocator.Instance.Localization.Get("YEAAAH!"), Color.white);
    }

    /// <summary>
    /// The value argument is unused, and challenge types other than these three show no label.
    /// </summary>
    private void OnChallengeComplete(ChallengeType type, int value)
    {
        if (type == ChallengeType.RECORD)
        {
            View.ShowPopLabel(Branono.ServiceLocator.Instance.Localization.Get("New Best Score!"), Color.white);
        }
        else if (type == ChallengeType.DISTANCE)
        {
            View.ShowPopLabel(Branono.ServiceLocator.Instance.Localization.Get("Distance challenge complete!"), Color.white);
        }
        else if (type == ChallengeType.CHECKPOINT)
        {
            View.ShowPopLabel(Branono.ServiceLocator.Instance.Localization.Get("Checkpoint challenge complete!"), Color.white);
        }
    }

    private void OnRefreshLevelData(IEvent evt)
    {
        // The payload must be a LevelData, or the cast throws; its level id drives both the
        // completion flag and the record request.
        LevelData levelData = (LevelData)evt.data;
        View.InitLevelData(levelData, PlayerData.HasCompletedAllChallenges(levelData.LevelConfig.Id));
        dispatcher.Dispatch(HUDGameEvent.GetRecord, levelData.LevelConfig.Id);
    }

    private void OnRefreshRecord(IEvent evt)
    {
        // The payload must be a boxed int for this unboxing cast to succeed.
        View.InitRecord((int) evt.data);
    }

	public override void OnRemove()
	{
        // Each handler added in OnRegister is removed here; one left attached would keep updating
        // the view after Clear.
        PlayerData.OnCollectChanged -= this.UpdateCollect;
        PlayerData.OnCheckpointChanged -= this.UpdateCheckpoint;
        Game.OnDistanceUpdated -= this.UpdateDistance;
        Game.OnSuccessPerfectLaunch -= OnSuccessPerfectLaunch;

        GameController.OnChallengeComplete -= OnChallengeComplete;

        dispatcher.RemoveListener(HUDGameEvent.FailCheckpoint, OnFailChallengeCheckpoint);

        dispatcher.RemoveListener(HUDGameEvent.RefreshLevelData, OnRefreshLevelData);

        dispatcher.RemoveListener(HUDGameEvent.RefreshRecord, OnRefreshRecord);

        View.Clear();

		base.OnRemove();
	}

    private void UpdateDistance(float value)
    {
        View.UpdateDistance(value);
    }

    private void UpdateCheckpoint(int value)
    {
        View.UpdateCheckPoint(value);
    }

    private void UpdateCollect(int value)
    {
        View.UpdateCollect(value);
    }
}
