/*
 * Plays music and sound effects through three AudioSource components on this GameObject: one for
 * music, one for effects, and one for a looping nightmare layer. Clips are found by name through
 * reflection on the public inspector fields, and each clip field is paired with a float field
 * named clip name plus "Volume". Awake must grab the sources before anything plays. Start then
 * copies the player's saved preferences into the two flags, whose setters call RefreshMusic or
 * RefreshSoundFX only when the value actually changes. Music volume changes go through a single
 * fade coroutine, and starting a fade stops whatever coroutine was running.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : EngineBehaviour, ISoundManager {
	#region ATTRIBUTES
	/// <summary>
	/// Read directly by the play methods and written only by the property setters, so every change
	/// to them goes through a refresh.
	/// </summary>
	bool isPlayingSound;
	bool isPlayingMusic;

	/// <summary>
	/// Start reads its two flags, so it must be injected before Start runs.
	/// </summary>
	[Inject]
	public IPlayerData PlayerData { get; set; }
	
	public bool IsPlayingSound
	{
		get
		{
			return isPlayingSound;
		}
		set
		{
			// The equality check means assigning the current value again neither replays nor
			// pauses anything.
			if (isPlayingSound != value)
			{
				isPlayingSound = value;
				RefreshSoundFX();
			}
		}
	}
	public bool IsPlayingMusic
	{
		get
		{
			return isPlayingMusic;
		}
		set
		{
			if (isPlayingMusic != value)
			{
				isPlayingMusic = value;
				RefreshMusic();
			}
		}
	}
	#endregion

	#region Awake

	/// <summary>
	/// Assumes at least three AudioSource components, taken in component order as music, effects
	/// and nightmare; with fewer, the indexing throws.
	/// </summary>
	void Awake()
	{
 		AudioSource[] liste = GetComponents<AudioSource>();
		musicSource = liste[0];
		soundSource = liste[1];
		nightmareSource = liste[2];
	}

	#endregion
	#region START

	protected void Start () {
		// Both backing fields start false, so a saved true changes the value and fires the
		// matching refresh, while a saved false leaves the sources untouched.
		IsPlayingMusic = PlayerData.IsPlayingMusic;
		IsPlayingSound = PlayerData.IsPlayingSound;
	}

	#endregion

	#region UPDATE
	// Permet de basculer l'état de la musique entre Actif et Muet.
	public void RefreshMusic()
	{
		if(isPlayingMusic)
		{
			musicSource.Play ();
		}
		else
		{
			musicSource.Pause ();
		}

	}// RefreshMusic



	// Permet de basculer l'état du son entre Actif et Muet.
	public void RefreshSoundFX(){
		// UnPause resumes whatever was paused on both sources and starts no new clip.
		if(isPlayingSound)
		{
			nightmareSource.UnPause ();
			soundSource.UnPause ();
		}
		else
		{
			soundSource.Pause ();
			nightmareSource.Pause ();
		}
	}// RefreshSoundFX


	public void PauseMusicThemeReward()
	{
		// Acts only when both sound and music are on; it pauses if music is playing, otherwise
		// plays, so two calls in a row restore the earlier state.
		if (!IsPlayingSound || !isPlayingMusic) return;
		if(musicSource.isPlaying)
			musicSource.Pause ();
		else
			musicSource.Play ();
	}//PauseMusicThemeReward
	
	public void StopMusicTheme()
	{
		// The volume argument is ignored when fading out: FadeAudio starts from the current music
		// volume, and the coroutine stops the source once it reaches zero.
		FadeAudio(false,1);
	}//StopMusicTheme

	public void PlayMusic(string nameClip, bool loop = true)
	{
		try
		{
			// With no binding flags, GetField finds only public fields. An unknown name returns
			// null, so the next line throws, and the catch below logs it. For example, "gameTheme"
			// reads the gameTheme clip and gameThemeVolume.
			System.Reflection.FieldInfo info = typeof(SoundManager).GetField(nameClip);
			AudioClip clip = (AudioClip) info.GetValue(this);
			
			info = typeof(SoundManager).GetField(nameClip + "Volume");
			float volume = (float) info.GetValue(this);
			musicSource.clip = clip;
			
			musicSource.loop = loop;
			// The fade-in from 0 to the clip's volume starts even when music is muted; only Play
			// is skipped, and the clip stays assigned for a later RefreshMusic.
			FadeAudio(true,volume);
			
			if(isPlayingMusic)
			{
				musicSource.Play();
			}
		}
		catch
		{
			Debug.Log("Error : " + nameClip);
		}
	}//PlayMusic

	public void PlaySoundFXRepeat(string nameClip)
	{
		// Returns while soundSource reports it is playing or while sound is off, so a loop that is
		// already running is not restarted.
		if(soundSource.isPlaying || !isPlayingSound) return;
		
		try
		{
			System.Reflection.FieldInfo info = typeof(SoundManager).GetField(nameClip);
			AudioClip clip = (AudioClip) info.GetValue(this);
			
			info = typeof(SoundManager).GetField(nameClip + "Volume");
			float volume = (float) info.GetValue(this);
			
			soundSource.clip = clip;
			// Loop stays set on soundSource after this call; StopSoundFXRepeat only stops the
			// source.
			soundSource.loop = true;
			soundSource.volume = volume;
			soundSource.Play();
		}
		catch
		{
			Debug.Log("Error : " + nameClip);
		}
	}//PlaySoundFXRepeat

	public void FadeAudio(bool fadeIn, float volume = 1f)
	{
		
		// A fade-out always starts from the current music volume.
		if(!fadeIn) volume = musicSource.volume;
		
		// Cancels a fade that is still running so two fades never write musicSource.volume at
		// once; this also cancels any other coroutine on this component.
		StopAllCoroutines();
		StartCoroutine(FadeAudioCoroutine(fadeIn, volume));
		
	}//FadeAudio

	private IEnumerator FadeAudioCoroutine (bool fadeIn, float vol = 1)
	{
		float start = fadeIn ? 0 : vol;
		float end = fadeIn ? vol : 0;
		
		float i = 0.0f;
		// With fadeTime 0.3, step is about 3.33. Each pass adds step times deltaTime to i, which
		// is about 0.056 at 60 fps, so roughly 18 passes take i past 1. Each pass also waits that
		// same number of seconds.
		float step = 1.0f/fadeTime;
		
		while (i <= 1.0f)
		{
			i += step * Time.deltaTime;
			// Lerp clamps i to the range 0 to 1, so the last pass writes exactly the end volume.
			musicSource.volume = Mathf.Lerp(start, end, i);               
			
			
			
			yield return new WaitForSeconds(step * Time.deltaTime);
		}
		
		// Only a fade-out stops the source; a fade-in leaves it playing at the end volume.
		if(!fadeIn) musicSource.Stop();
	}

	public void StopSoundFXRepeat()
	{
		if(soundSource.isPlaying)
		{
			soundSource.Stop();
		}
	}//StopSoundFXRepeat

	public void PlayNightmare()
	{
		// Respects the sound flag, but it sets musicSource.volume to 0.5 directly, and a running
		// fade coroutine keeps writing over that value.
		if (!  IsPlayingSound) return;
		nightmareSource.clip = nightmare;
		nightmareSource.loop = true;
		musicSource.volume = 0.5f;
		nightmareSource.Play();
	}//PlayNightmare

	public void StopNightmare()
	{
		// Runs regardless of the flags and resets music volume to 1, not to the clip's own volume
		// field.
		nightmareSource.Stop();
		musicSource.volume = 1;
	}//StopNightmare
	#endregion
	
	#region PUBLIC_METHODS
	/// void PlaySoundFX(string nameClip, bool stopFx)
	///
	/// Permet de jouer un son.
	///		 
	/// @since 		0.1
	public void PlaySoundFX(string nameClip, bool stopFx=false)
	{
		// PlayOneShot calls can overlap on soundSource. When stopFx is true, Stop also cuts a
		// looping clip started by PlaySoundFXRepeat.
		if (! isPlayingSound) return;
		
		try
		{
			System.Reflection.FieldInfo info = typeof(SoundManager).GetField(nameClip);
			AudioClip clip = (AudioClip) info.GetValue(this);
			
			info = typeof(SoundManager).GetField(nameClip + "Volume");
			float volume = (float) info.GetValue(this);
			
			if(stopFx) soundSource.Stop();
			
			soundSource.PlayOneShot(clip, volume);
		}
		catch
		{
			Debug.Log("Error : " + nameClip);
		}
	}// PlaySoundFX
	#endregion
	
	#region ATTRIBUTES INSPECTOR

	//FX

	public AudioClip alarm;						public float alarmVolume;	
	/// <summary>
	/// Each clip is looked up by its field name, and its volume by that name plus "Volume".
	/// Renaming one field of a pair makes playback of that name fail with only a log line.
	/// </summary>
	public AudioClip crash;						public float crashVolume;
	public AudioClip boost1;					public float boost1Volume;
	public AudioClip boost2;					public float boost2Volume;
	public AudioClip gliding;					public float glidingVolume;
	public AudioClip launch1;					public float launch1Volume;
	public AudioClip launch2;					public float launch2Volume;
	public AudioClip launch3;					public float launch3Volume;
	public AudioClip sliding;					public float slidingVolume;
	public AudioClip bombImpact;				public float bombImpactVolume;

	public AudioClip touchGround;				public float touchGroundVolume;
	public AudioClip touchGround2;				public float touchGround2Volume;
	public AudioClip touchGround3;				public float touchGround3Volume;
	public AudioClip mediumLaunch;				public float mediumLaunchVolume;
	public AudioClip highLaunch;				public float highLaunchVolume;
	public AudioClip energyImpact;				public float energyImpactVolume;

	public AudioClip warningFTU;                public float warningFTUVolume;
	public AudioClip warning;					public float warningVolume;
	public AudioClip birdIn;					public float birdInVolume;
	public AudioClip birdOut;					public float birdOutVolume;
	public AudioClip checkpoint;				public float checkpointVolume;
	public AudioClip lastCheckpoint;			public float lastCheckpointVolume;
	public AudioClip wheel;						public float wheelVolume;
	public AudioClip wheelPick;					public float wheelPickVolume;
	public AudioClip reward;					public float rewardVolume;
	public AudioClip lose;						public float loseVolume;
	public AudioClip win;						public float winVolume;
	public AudioClip homeSnore;					public float homeSnoreVolume;
	public AudioClip btnPlay;					public float btnPlayVolume;
	public AudioClip btnInactif;				public float btnInactifVolume;
	public AudioClip upgradeItem;				public float upgradeItemVolume;
	/// <summary>
	/// PlayNightmare uses this clip directly; its volume field is not read there.
	/// </summary>
	public AudioClip nightmare;					public float nightmareVolume;
	public AudioClip loseEnergyBoost;			public float loseEnergyBoostVolume;
	public AudioClip loseEnergyBomb;			public float loseEnergyBombVolume;
	public AudioClip lowEnergy;					public float lowEnergyVolume;
	public AudioClip pouletteSound;				public float pouletteSoundVolume;
	public AudioClip balloonSound;				public float balloonSoundVolume;


	//MUSIQUES
	public AudioClip menuTheme;                  public float menuThemeVolume;
	/// <summary>
	/// These are found the same way by PlayMusic. Nothing stops a music name from being passed to
	/// PlaySoundFX, or an effect name to PlayMusic.
	/// </summary>
	public AudioClip gameTheme;					 public float gameThemeVolume;
	public AudioClip ambianceTheme;				 public float ambianceThemeVolume;
	public AudioClip stopWheel;                  public float stopWheelVolume;
	public AudioClip soundCoinReward;            public float soundCoinRewardVolume;

	#endregion

	/// <summary>
	/// Assigned in Awake.
	/// </summary>
	private AudioSource musicSource;
	private AudioSource soundSource;
	private AudioSource nightmareSource;
	
	/// <summary>
	/// Sets how fast the fade coroutine moves through its steps, as traced above.
	/// </summary>
	float fadeTime = 0.3f;
}
