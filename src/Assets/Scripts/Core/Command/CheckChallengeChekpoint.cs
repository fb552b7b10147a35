/*
 * Dispatches FailCheckpoint to the HUD when a checkpoint pass leaves the current level's
 * checkpoint challenge unsucceeded.
 */
using UnityEngine;
using strange.extensions;
using strange.extensions.mediation.impl;
using strange.extensions.command.impl;

public class CheckChallengeChekpoint : EventCommand {

    [Inject]
    public IPlayerData Player { get; set; }

    [Inject]
    public ILevelData Level { get; set; }

    public override void Execute()
    {
		
        // Only acts once CheckpointPassed exceeds the stored "checkpoints" counter, e.g. 4 passed
        // against a counter of 3.
        if(Player.CheckpointPassed > Player.GetCounter("checkpoints"))
        {
            if(!Player.HasSuccessChallenge(Level.LevelConfig.Id,ChallengeType.CHECKPOINT))
            {
                dispatcher.Dispatch(HUDGameEvent.FailCheckpoint);
            }
        }
    }
}
