/*
 * Counts up to duration while IsPlaying, filling the done sprite by elapsed over duration and
 * showing the remaining seconds. When the count reaches duration, it raises OnTimerComplete and
 * deactivates its object. PlayTimer resets the count and reactivates the object, but does not set
 * IsPlaying.
 */
using UnityEngine;
using System;

public class TimeCounter : MonoBehaviour {
    private const string SPRITE_DONE = "DoneSprite";
    private const string LABEL_TIMER = "TimerLabel";

    private UISprite doneSprite;
    private UILabel timerLabel;

    public event EventHandler OnTimerComplete;
    public bool IsPlaying { get; set; }

    public float duration;
    private float currentTimer;

    void Start() {
        doneSprite = transform.FindChild(SPRITE_DONE).GetComponent<UISprite>();
        timerLabel = transform.FindChild(LABEL_TIMER).GetComponent<UILabel>();
    }

    void Update() {
        if(IsPlaying) {
            currentTimer += Time.deltaTime;

            if(currentTimer >= duration) {
                if(OnTimerComplete != null) {
                    OnTimerComplete();
                }
                gameObject.SetActive(false);
            }
        }

        doneSprite.fillAmount = currentTimer / duration;
        // With duration 10 and 3.4 s elapsed, the sprite fills to 0.34 and the label shows "7",
        // since F0 rounds 6.6.
        timerLabel.text = (duration - currentTimer).ToString("F0");
    }

    public void PlayTimer(float newDuration) {
        currentTimer = 0;
        duration = newDuration;
        gameObject.SetActive(true);
    }
}
