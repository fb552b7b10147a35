/*
 * Implements ISoundManager without any audio: every method returns without doing anything, and the
 * two flags only store whatever is assigned, with no refresh.
 */
using UnityEngine;

public class DummySoundManager : ISoundManager
{
	#region PUBLIC_ATTRIBUTES
	public bool IsPlayingSound { get; set; }
	public bool IsPlayingMusic { get; set; }
	#endregion

	#region PUBLIC_METHODS
	public void PauseMusicThemeReward()
	{
	}
	
	public void PlayMusic(string nameClip, bool loop)
	{

	}
	
	public void PlaySoundFX(string nameClip, bool stopFx)
	{
		
	}
	
	public void PlaySoundFXRepeat(string nameClip)
	{
	}
	
	public void StopSoundFXRepeat(){}
	#endregion
	
	
	#region UPDATE
	
	public void PlayNightmare()
	{
	}
	public void StopNightmare()
	{
	}
	public void RefreshMusic()
	{
	}
	public void RefreshSoundFX()
	{
	}
	
	public void StopMusicTheme()
	{
	}
	
	public void FadeAudio(bool fadeIn, float volume)
	{
	}
	#endregion
}
