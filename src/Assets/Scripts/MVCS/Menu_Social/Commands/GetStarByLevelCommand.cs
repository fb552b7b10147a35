/*
 * Reports the player's stars and pending stars for the current level on two separate popup events,
 * in that order.
 */
using UnityEngine;
using Branono.Services;


public class GetStarByLevelCommand : strange.extensions.command.impl.EventCommand
{

    [Inject]
    public IPlayerData Data { get; set; }

    [Inject]
    public ILevelData Level { get; set; }

    public override void Execute()
    {
       	dispatcher.Dispatch(PopupEvents.RefreshStarsChallenge, Data.GetLevelStars(Level.LevelConfig.Id));
        dispatcher.Dispatch(PopupEvents.RefreshStarsChallengeSuccess, Data.GetLevelStarsPending(Level.LevelConfig.Id));
    }
}
