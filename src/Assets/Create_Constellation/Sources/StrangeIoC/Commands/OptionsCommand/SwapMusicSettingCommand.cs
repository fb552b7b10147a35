/*
 * Toggles the music setting, copies it to the sound manager, then refreshes the popup's music
 * state and requests a game-data save.
 */
using UnityEngine;

public class SwapMusicSettingCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
    public ISoundManager Sound { get; set; }

	[Inject]
	public IPlayerData Data{ get; set; }

	public override void Execute ()
	{
		Data.IsPlayingMusic = !Data.IsPlayingMusic;
		// The player data drives the manager, so both hold the same value.
		Sound.IsPlayingMusic = Data.IsPlayingMusic;

		dispatcher.Dispatch(PopupEvents.RefreshStateMusic, Sound.IsPlayingMusic);
		dispatcher.Dispatch(DataEvents.SaveGameDatas);
	}

}
