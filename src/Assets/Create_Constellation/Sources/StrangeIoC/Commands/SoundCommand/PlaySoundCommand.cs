/*
 * Plays the sound effect named by the event payload, converted with ToString.
 */
using UnityEngine;

public class PlaySoundCommand : strange.extensions.command.impl.EventCommand
{
    [Inject]
    public ISoundManager SoundManager { get; set; }
	
    public override void Execute()
	{
        string soundName = evt.data.ToString();
        SoundManager.PlaySoundFX(soundName, false);
    }
}
