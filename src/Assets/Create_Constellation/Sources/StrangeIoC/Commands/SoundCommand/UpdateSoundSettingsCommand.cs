/*
 * Copies the player's saved sound and music switches onto the sound manager, so playback follows
 * the stored settings.
 */
using UnityEngine;

public class UpdateSoundSettingsCommand : strange.extensions.command.impl.EventCommand
{

	[Inject]
	public IPlayerData PlayerData{ get; set; }

	[Inject]
	public ISoundManager SoundManager { get; set; }
	
    public override void Execute()
	{
		SoundManager.IsPlayingSound = PlayerData.IsPlayingSound;
		SoundManager.IsPlayingMusic = PlayerData.IsPlayingMusic;
    }
}
