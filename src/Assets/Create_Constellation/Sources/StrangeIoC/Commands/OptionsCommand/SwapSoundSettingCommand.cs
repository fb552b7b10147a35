/*
 * Toggles the sound-effects setting, copies it to the sound manager, then refreshes the popup's
 * sound state and requests a game-data save.
 */
using UnityEngine;

public class SwapSoundSettingCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
    public ISoundManager Sound { get; set; }

	[Inject]
	public IPlayerData Data{ get; set; }

	public override void Execute ()
	{
		Data.IsPlayingSound = !Data.IsPlayingSound;
		// The player data is flipped first, and the manager then takes its new value.
		Sound.IsPlayingSound = Data.IsPlayingSound;

        dispatcher.Dispatch(PopupEvents.RefreshStateSoundFx, Sound.IsPlayingSound);
		dispatcher.Dispatch(DataEvents.SaveGameDatas);
	}
}
