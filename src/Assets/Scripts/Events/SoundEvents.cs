/// <summary>
/// Lists sound events: play music, play a sound, and update settings.
/// </summary>
public enum SoundEvents
{
	PLAY_MUSIC,
	PLAY_SOUND,
	UPDATE_SETTINGS
}
