/*
 * Plays the music clip named by the event payload, converted with ToString.
 */
using UnityEngine;

public class PlayMusicCommand : strange.extensions.command.impl.EventCommand
{
    [Inject]
    public ISoundManager SoundManager { get; set; }

    public override void Execute()
	{
        string clipName = evt.data.ToString();
        SoundManager.PlayMusic(clipName, false);
    }
}
