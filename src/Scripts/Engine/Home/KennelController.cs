/*
 * Loops a sleep animation with a repeating snore sound. Enough clicks close together play the
 * awake animation once and stop the snore, and when any animation ends, Update goes back to sleep
 * and snoring.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Branono;

public class KennelController : EngineBehaviour {
    private const string ANIM_SLEEP = "sleep";
    private const string ANIM_AWAKE = "awake";

    private DBSprite Sprite { get; set; }
	[Inject] public IPlayerData Data { get; set; }
    [Inject] public ISoundManager SoundManager { get; set; }

	public float awakeTouchReset = 1.0f;
	public int awakeTouchCount = 5;

	private float currentTimer;
	private int currentTouchCount = 0;

    #region MonoBehavior's Start

    protected void Start() {
        base.Start ();
        Sprite = GetComponent<DBSprite>();
        Sprite.PlayAnimation(ANIM_SLEEP, true);
        this.SoundManager.PlaySoundFXRepeat("homeSnore");
    }

    #endregion

    #region MonoBehavior's Update

    private void Update () {
		currentTimer += Time.deltaTime;

		// OnMouseDown zeroes the timer, so a click only counts toward waking if it comes within
		// awakeTouchReset seconds of the previous one.
		if (currentTimer > awakeTouchReset) {
			currentTouchCount = 0;		
		}

        if(!Sprite.IsPlaying){
            Sprite.PlayAnimation(ANIM_SLEEP, true);
            this.SoundManager.PlaySoundFXRepeat("homeSnore");
        }
    }

	private void OnMouseDown() {
		currentTimer = 0.0f;
		currentTouchCount++;

		// With the default count of 5, the fifth quick click triggers the awake animation.
		if (currentTouchCount >= awakeTouchCount) {
			Sprite.PlayAnimation(ANIM_AWAKE, false);
			this.SoundManager.StopSoundFXRepeat();
		}
	}

	#endregion
}
