/*
 * Reports the player's saved sound-effect and music on/off flags through two separate popup
 * events, sound effects first, then music.
 */
using UnityEngine;
using strange.extensions;
using strange.extensions.mediation.impl;
using strange.extensions.command.impl;

public class GetSoundSettingsCommand : EventCommand {
    [Inject]
    public IPlayerData Data{ get; set; }
    public override void Execute() {
        dispatcher.Dispatch(PopupEvents.RefreshStateSoundFx, Data.IsPlayingSound);
        dispatcher.Dispatch(PopupEvents.RefreshStateMusic, Data.IsPlayingMusic);
    }
}
