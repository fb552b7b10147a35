/// <summary>
/// Declares sound playback: music and sound effects with on and off flags, repeating effects,
/// nightmare audio, refresh, stop and pause. FadeAudio's volume defaults to 1.
/// </summary>
public interface ISoundManager
{
	bool IsPlayingSound{ get; set; }
	bool IsPlayingMusic{ get; set; }
	void PlayMusic( string nameClip, bool loop = false );
	void PlaySoundFX( string nameClip, bool stopFx = false );
	void PlaySoundFXRepeat( string nameClip );
	void StopSoundFXRepeat();
	void PlayNightmare();
	void StopNightmare();
	void RefreshMusic();
	void RefreshSoundFX();
	void StopMusicTheme();
	void PauseMusicThemeReward();
	void FadeAudio(bool fadeIn,float volume=1f);
}
