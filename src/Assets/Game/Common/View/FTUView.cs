/*
 * Runs a scripted tutorial run as a state machine whose current step lives in
 * Data.CurrentStateFTU. Initialize subscribes to player, transition and timer events, and each
 * FixedUpdate calls UpdateState to advance one step, unless OnStop has set pauseFTU. FixedUpdate
 * can also freeze time when the player sinks too low during the boost steps. Update is the only
 * code here that unfreezes it, and it passes a resume to the next FixedUpdate through
 * isPauseStopped. Initialize has to run before the first FixedUpdate because FTUAnimation,
 * timeCounter and energyPrefab are only assigned there, and Clear detaches the player and
 * transition handlers again.
 */
using System;
using Holoville.HOTween;
using Branono;
using UnityEngine;
using strange.extensions.mediation.impl;

public class FTUView : EventView {

    #region Init + Inject FTU

    /// <summary>
    /// FixedUpdate compares Movable.Position.x with this threshold, and from x = 55 onward it
    /// activates the balloon on every physics step.
    /// </summary>
    private const float START_POSITION_BALLOON = 55.0f; //Release the balloon while the player moves (and the timeline displays too)

    /// <summary>
    /// Used as the last child name in the hierarchy lookup in Initialize.
    /// </summary>
    private const string COUNTER_TIME = "TimeCounter"; //Name of the gameObject in the hierarchy

    /// <summary>
    /// Initialize and the update loops use these injected properties without null checks, so they
    /// must be set before Initialize is called.
    /// </summary>
    [Inject]
    public IGamePlayer Player { get; set; }

    [Inject]
    public IMovable Movable { get; set; }

    [Inject]
    public IPlayerData Data { get; set; }

    [Inject]
    public IInputController InputController { get; set; }

    [Inject]
    public IGauge Gauge { get; set; }

    [Inject]
    public ISoundManager Sound { get; set; }

    [Inject]
    public ITransition Transition { get; set; }

    /// <summary>
    /// Distance measured from AlreadyRunDistance; for example, if the rebase in StateEndFTU happens
    /// at distance 120, a later distance of 150 gives currentDistance 30.
    /// </summary>
    private float currentDistance;
    private float AlreadyRunDistance;

    /// <summary>
    /// Shared stopwatch for the timed states; states that wait reset it to zero when they move on,
    /// so the next wait starts from zero.
    /// </summary>
    private float deltaTime = 0f;
    private NightmareController nightmareController;

    private GameObject bonus = null;
    private FTUAnimation FTUAnimation = null;

    /// <summary>
    /// Seconds without a touch during the hint states, compared with timeSleep.
    /// </summary>
    private float deltaTimeSleep;
    /// <summary>
    /// Stops the hint animation from being re-enabled on every step once it is showing.
    /// </summary>
    private bool isPlayingAnim = false;
    /// <summary>
    /// Set by Update when a short tap resumes from a freeze, and read and cleared once by
    /// FixedUpdate.
    /// </summary>
    private bool isPauseStopped;
    private bool isTouchedMalus;
	private string tmpMessage;
    private TypeText currentTypeText;
    private ShakeCamera shakeCam;
    /// <summary>
    /// Records whether the help bubble should be shown again after a resume from a freeze.
    /// </summary>
    private bool isBubbleDisplayed;
    /// <summary>
    /// Set by OnSuccessTouchDown when the player stops without crashing, and checked by
    /// StateTouchDownReward.
    /// </summary>
    private bool successTouchDown;
    /// <summary>
    /// Lets the current boost state advance without a tap after the rescue impulse has moved the
    /// player.
    /// </summary>
    private bool isStepOver = false;

#endregion

    /// <summary>
    /// Wires up event handlers and looks up the components and prefab that the update loops use;
    /// the bubble is hidden at the start.
    /// </summary>
    public void Initialize() {
        this.Transition.OnFadeInFinished += OnFadeInFinished;
        this.Player.OnStop += OnStop;
        this.Player.OnRestart += OnRestart;
        // The player's tutorial setup runs only when the state is NoFTU, so a scene entered with a
        // state already set skips it.
        if (Data.CurrentStateFTU == FTUState.NoFTU)
        {
            this.Player.InitializePlayerFTU();
        }

        FTUAnimation = this.GetComponent<FTUAnimation>();
        FTUAnimation.DisplayBubble(false);

        deltaTime = 0.0f;

        this.Player.OnCollision += OnCollisionObstacle;
        // Player.OnStop gets two handlers: OnStop pauses the state machine and OnSuccessTouchDown
        // records a clean landing.
        this.Player.OnStop += OnSuccessTouchDown;
        
        this.Player.OnDistanceUpdated += this.OnPlayerDistanceUpdated;

        this.shakeCam = Camera.main.transform.GetComponent<ShakeCamera>();

        // Transform.FindChild returns null for a missing child, so any missing name in this chain
        // ends in a null reference here.
        timeCounter = transform.FindChild("UI Root").FindChild("Camera").FindChild("HUDFTU").FindChild(COUNTER_TIME).GetComponent<TimeCounter>();
        
        // The timer started in GlideEnergy ends that step by jumping the state straight to
        // StateSuccess.
        timeCounter.OnTimerComplete += () => Data.CurrentStateFTU = FTUState.StateSuccess;

        // Loaded once here and reused by every bubble that ShowGlidePathCoroutine spawns.
        energyPrefab = Resources.Load("Prefabs/EnergyBonus") as GameObject;

        // The balloon stays hidden until FixedUpdate sees the player pass START_POSITION_BALLOON.
        balloon.gameObject.SetActive(false);
    }

    #region Improvements

    /// <summary>
    /// This relies on the numeric order of FTUState: any stop before END pauses UpdateState, and
    /// FixedUpdate then keeps the animation and the indicator hidden.
    /// </summary>
    private void OnStop()
    {
        if (Data.CurrentStateFTU < FTUState.END)
        {
            pauseFTU = true;
        }
    }

    /// <summary>
    /// Clears the pause and shows the indicator again, so UpdateState resumes on the next step.
    /// </summary>
    private void OnRestart()
    {
        pauseFTU = false;
        FTUAnimation.HideIndicator(false);
    }

    private void OnPlayerDistanceUpdated(float distance) {
        this.currentDistance = distance - AlreadyRunDistance;
    }

    /// <summary>
    /// A stop only counts as a landing when the player has not crashed.
    /// </summary>
    private void OnSuccessTouchDown() {
        if (!Player.HasCrashed)
        {
            successTouchDown = true;
        }
    }

    /// <summary>
    /// Energy hits count only during StateRefillGaugeFTU, and that state moves on once
    /// bonusCaughtCount reaches bonusStepCount (3 by default).
    /// </summary>
    private void OnCollisionObstacle(ObstacleType type) {
        if (type == ObstacleType.Energy && Data.CurrentStateFTU == FTUState.StateRefillGaugeFTU) //If rainbow, one more
        {
            bonusCaughtCount++;
            isBubbleDisplayed = true;
            FTUAnimation.UpdateBubble(Branono.ServiceLocator.Instance.Localization.Get("Refill the energy gauge with bubbles"));
        }
    }

    //FTU

    private void Update() {
        // While timeScale is 0 Unity does not run FixedUpdate, so this per-frame check is the only
        // way out of a freeze.
        if (Time.timeScale == 0.0f) {
            // In GlideEnergy a short tap does not resume, so only a long press restarts time
            // there.
            if ((this.InputController.ConsumeShortTap() && Data.CurrentStateFTU != FTUState.GlideEnergy)
                || this.InputController.LongTap) {
                Time.timeScale = 1.0f;
                // Only a short-tap resume asks FixedUpdate for the rescue impulse; a long-press
                // resume continues without one.
                if (!this.InputController.LongTap) {
                    isPauseStopped = true;
                }
            }
        }
    }

    /// <summary>
    /// Height floor for the boost steps: a player below y = 7 who is still moving down is put back
    /// at 7 and time is frozen.
    /// </summary>
    private const float SEUIL_PAUSE = 7f;

    //Get distance in FTUScene
    void FixedUpdate() {
        //Prepare the balloon to be released
        if (Movable.Position.x >= START_POSITION_BALLOON) {
            balloon.gameObject.SetActive(true);
        }

        // UnityEngine.Random.Range with int arguments excludes the maximum, so Range(1, 3) returns
        // 1 or 2 and picks each boost sound about half the time.
        if (isPauseStopped) {
            isPauseStopped = false;
            if (UnityEngine.Random.Range(1, 3) == 1)
            {
                Sound.PlaySoundFX("boost2", true);
            }else{
                Sound.PlaySoundFX("boost1", true);
            }
            // Braking is applied before the kick of onRekickHelpFTU, which defaults to (35, 50).
            Movable.ApplyBraking(Vector2.one);
            Movable.ApplyImpulse(onRekickHelpFTU);
            if (isBubbleDisplayed)
            {
                FTUAnimation.ShowBubble();
            }
            
            // Outside StateRefillGaugeFTU, a gauge below 40% gets Refill(400) on each rescue.
            if (Data.CurrentStateFTU != FTUState.StateRefillGaugeFTU && Gauge.Percentage < 0.4f)
            {
                Gauge.Refill(400);
            }

            // In the three boost states the rescue counts as the tap the state is waiting for,
            // through isStepOver.
            if (Data.CurrentStateFTU == FTUState.StateFirstBoostFTU || 
                Data.CurrentStateFTU == FTUState.StateTwoBoostFTU ||
                Data.CurrentStateFTU == FTUState.StateThreeBoostFTU)
            {
                isStepOver = true;
            }
        }

        // This depends on the numeric order of FTUState. While a hint state is active, touching
        // resets the idle timer, and after more than timeSleep (2 s) without a touch the hint
        // animation is enabled once.
        if ((Data.CurrentStateFTU >= FTUState.IntroductionFirstBoost && Data.CurrentStateFTU < FTUState.StateTwoBoostFTU 
            && Data.CurrentStateFTU != FTUState.StateBoostSuccessFTU)
            || (Data.CurrentStateFTU > FTUState.StateRefillGaugeFTU && Data.CurrentStateFTU < FTUState.StateGlidFTU)) {
            //Lors du premier boost on peut mettre l'anim qui dit à l'utilisateur de tapper l'écran
            if (this.InputController.IsTouching) {
                FTUAnimation.DisableAnimation(true);
                deltaTimeSleep = 0;
                isPlayingAnim = false;
            } else {
                deltaTimeSleep += Time.deltaTime;
                if (deltaTimeSleep > timeSleep && !isPlayingAnim)
                {
                    isPlayingAnim = true;
                    FTUAnimation.DisableAnimation(false);
                }
            }
        }

        // While paused, the state does not advance and the hint visuals stay hidden on every step.
        if (!pauseFTU)
        {
            UpdateState();
        }
        else
        {
            FTUAnimation.DisableAnimation(true);
            FTUAnimation.HideIndicator(true);
        }


        //Add impulse when the player is too low
        if (Data.CurrentStateFTU <= FTUState.StateThreeBoostFTU && Movable.Position.y < SEUIL_PAUSE && Movable.Velocity.y < 0)
        {
            // Clamping y to SEUIL_PAUSE before freezing means the player resumes from the floor
            // height, and the rescue then runs on the next FixedUpdate after a short-tap resume.
            Sound.PlaySoundFX("warningFTU", false);
            Movable.Position = new Vector3(Movable.Position.x, SEUIL_PAUSE, Movable.Position.z);
            Time.timeScale = 0.0f;
            FTUAnimation.DisplayBubble(false);
        }
    }

    /// <summary>
    /// Advances the tutorial by at most one transition per call, with waits measured in multiples
    /// of sleepTime (0.5 s by default): ×2 = 1 s, ×4 = 2 s, ×6 = 3 s.
    /// </summary>
    private void UpdateState() {
        switch (Data.CurrentStateFTU) {
            // Moves on in the same step: it shows the take-off text, enables boost and clears the
            // stopwatch for StateIntroduction.
            case FTUState.StateZeroFTU: //Nothing
                deltaTime += Time.deltaTime;
                Data.CurrentStateFTU = FTUState.StateIntroduction;
                currentTypeText = TypeText.NormalText;
                tmpMessage = Branono.ServiceLocator.Instance.Localization.Get("Help Space Dog and slide your finger to take off!");
                FTUAnimation.UpdateText(tmpMessage, currentTypeText);
                Data.CurrentStateFTU = FTUState.StateIntroduction;
                deltaTime = 0f;
                this.Player.IsBoostDisabled = false;
                break;

            case FTUState.StateIntroduction:
                deltaTime += Time.deltaTime;
                // After 1 s (sleepTime × 2) the swipe indicator and its animation start.
                if (deltaTime >= sleepTime * 2)
                {
                    FTUAnimation.ShowSwipeIndicator();
                    FTUAnimation.AnimationSwipe();
                    Data.CurrentStateFTU = FTUState.StateIntroduction2;
                }
                break;

            case FTUState.StateIntroduction2:
                // Waits for the launch, then turns off energy consumption and shows the boost
                // counter at 0/3.
                if (this.Player.IsLaunched)
                {
                    Branono.ServiceLocator.Instance.Insights.TrackEvent((int)Analytics.FTUEventID.addTurbo, null, -1);
                    this.Player.IsConsumptionDisabled = true;
                    FTUAnimation.DisableAnimation(false);
                    FTUAnimation.StopAnimationSwipe();
                    FTUAnimation.PlayAnimShortTap();
                    tmpMessage = Branono.ServiceLocator.Instance.Localization.Get("Short tap to boost Space Dog") + "\n" + string.Format(Branono.ServiceLocator.Instance.Localization.Get("{0}/{1}"), 0, 3);
                    FTUAnimation.UpdateText(tmpMessage, currentTypeText);
                    deltaTime = 0f;
                    Data.CurrentStateFTU = FTUState.StateFirstBoostFTU;
                }
                break;

            // Returns to StateFirstBoostFTU after 0.1 s.
            case FTUState.StateFirstBoostFTUWait:
                deltaTime += Time.deltaTime;
                if (deltaTime >= 0.1f)
                {
                    Data.CurrentStateFTU = FTUState.StateFirstBoostFTU;
                }
                break;

            case FTUState.StateFirstBoostFTU: //On vient de voir qu'on peut presser l'écran, et on appui
                // A short tap or a rescue moves the counter to 1/3 and adds Refill(650) to the
                // gauge.
                if (this.InputController.ShortTap || isStepOver) {
                    isStepOver = false;
                    isBubbleDisplayed = true;
                    FTUAnimation.UpdateBubble(Branono.ServiceLocator.Instance.Localization.Get("Each action consumes energy from the gauge"));
                    
                    tmpMessage = Branono.ServiceLocator.Instance.Localization.Get("Short tap to boost Space Dog") + "\n" + string.Format(Branono.ServiceLocator.Instance.Localization.Get("{0}/{1}"), 1, 3);
                    FTUAnimation.UpdateText(tmpMessage, currentTypeText);
                    shakeCam.playShakeGround();
                    Gauge.Refill(650);
                    deltaTime = 0f;
                    Data.CurrentStateFTU = FTUState.StateTwoBoostWaitFTU;
                }
                break;

            case FTUState.StateTwoBoostWaitFTU:
                deltaTime += Time.deltaTime;
                // A pause of sleepTime (0.5 s) between boosts, so a single tap cannot count twice.
                if (deltaTime >= sleepTime)
                {
                    Data.CurrentStateFTU = FTUState.StateTwoBoostFTU;
                }
                break;

            case FTUState.StateTwoBoostFTU:
                // The second tap moves the counter to 2/3, hides the bubble and adds Refill(250).
                if (this.InputController.ShortTap || isStepOver) {
                    isStepOver = false;
                    FTUAnimation.DisplayBubble(false);
                    isBubbleDisplayed = false;
                    tmpMessage = Branono.ServiceLocator.Instance.Localization.Get("Short tap to boost Space Dog") + "\n" + string.Format(Branono.ServiceLocator.Instance.Localization.Get("{0}/{1}"), 2, 3);
                    FTUAnimation.UpdateText(tmpMessage, currentTypeText);
                    Gauge.Refill(250);
                    shakeCam.playShakeGround();
                    deltaTime = 0f;
                    Data.CurrentStateFTU = FTUState.StateThreeWaitBoostFTU;
                }
                break;

            case FTUState.StateThreeWaitBoostFTU:
                deltaTime += Time.deltaTime;
                // Boost and consumption are both disabled while the bubble explains that the gauge
                // regenerates.
                if (deltaTime >= sleepTime)
                {
                    Data.CurrentStateFTU = FTUState.StateThreeBoostFTU;
                    this.Player.IsBoostDisabled = this.Player.IsConsumptionDisabled = true;
                    isBubbleDisplayed = true;
                    FTUAnimation.UpdateBubble(Branono.ServiceLocator.Instance.Localization.Get("The gauge regenerates over time"));
                }
                break;

            case FTUState.StateThreeBoostFTU: //On test le dernier
                // The third tap turns boost and consumption back on, shows the reward text, adds
                // Refill(1000) and starts the 2 s GlidePause wait.
                if (this.InputController.ShortTap || isStepOver) {
                    Branono.ServiceLocator.Instance.Insights.TrackEvent((int)Analytics.FTUEventID.turboSuccess, null, -1);
                    tmpMessage = Branono.ServiceLocator.Instance.Localization.Get("Yeah!");
                    this.Player.IsBoostDisabled = this.Player.IsConsumptionDisabled = false;
                    isBubbleDisplayed = false;
                    FTUAnimation.DisplayBubble(false);
                    currentTypeText = TypeText.RewardText;
                    FTUAnimation.UpdateText(tmpMessage, currentTypeText);
                    deltaTime = 0f;
                    FTUAnimation.StopAnimation();
                    Gauge.Refill(1000);
                    Data.CurrentStateFTU = FTUState.GlidePause;
                }
                break;

            case FTUState.GlidePause: //On met le jeu en pause
                deltaTime += Time.deltaTime;
                // After 2 s time freezes; the gauge is refilled and then lowered by Delta(-0.5f),
                // and gliding is enabled. Because short taps are ignored in GlideEnergy, only a
                // long press restarts time.
                if (deltaTime >= 2f)
                {
                    Time.timeScale = 0.0f;
                    Gauge.Refill();
                    Gauge.Delta(-0.5f);
                    tmpMessage = Branono.ServiceLocator.Instance.Localization.Get("Hold press to glide!");
                    FTUAnimation.UpdateText(tmpMessage, TypeText.NormalText);
                    Player.IsGliderDisabled = false;
                    this.Player.IsBoostDisabled = true;
                    Data.CurrentStateFTU = FTUState.GlideEnergy;
                }
                break;

            case FTUState.GlideEnergy:
                // Nothing happens here until Update has resumed time.
                if (Time.timeScale != 0)
                {
                    Player.IsBoostDisabled = false;
                    // isEnergyCoroutinePlaying keeps a long press from starting a second trail of
                    // 20 bubbles while one is still being spawned.
                    if (!isEnergyCoroutinePlaying)
                    {
                        if (InputController.LongTap)
                        {
                            StartCoroutine(ShowGlidePathCoroutine(20));
                        }
                    }

                    // The timer is restarted at 2 whenever the press is released or the counter is
                    // hidden, so it only completes after an unbroken hold. Its completion handler
                    // from Initialize then moves the state to StateSuccess.
                    if (!InputController.LongTap || !timeCounter.gameObject.activeSelf)
                    {
                        timeCounter.PlayTimer(2);
                    }

                    timeCounter.gameObject.SetActive(InputController.LongTap);
                    timeCounter.IsPlaying = InputController.LongTap;
                }
                break;

            // After 2 s (sleepTime × 4) the glide instructions appear, with timeGlide as the
            // target.
            case FTUState.StateBoostSuccessFTU:
                deltaTime += Time.deltaTime;
                if (deltaTime >= sleepTime * 4)
                {
                    this.Player.IsBoostDisabled = false;
                    FTUAnimation.PlayAnimationLongTap();
                    currentTypeText = TypeText.NormalText;
                    FTUAnimation.DisableAnimation(false);
                    tmpMessage = Branono.ServiceLocator.Instance.Localization.Get("Hold press to glide!") + "\n" + string.Format(Branono.ServiceLocator.Instance.Localization.Get("Glide for {0} seconds"), timeGlide);
                    FTUAnimation.UpdateText(tmpMessage, currentTypeText);
                    Gauge.Refill(1000);
                    this.Player.IsGliderDisabled = false;
                    this.Player.IsBoostDisabled = this.Player.IsConsumptionDisabled = false;
                    deltaTime = 0f;
                    Data.CurrentStateFTU = FTUState.StateGlidFTU;
                }
                break;

            case FTUState.StateGlidFTU:
                // deltaTime counts only held time, and a release resets it. With timeGlide 2, a
                // hold at deltaTime 1.3 shows 2 − 1 = 1 second left.
                if (this.InputController.LongTap)
                {
                    if (deltaTime >= timeGlide)
                    {
                        Branono.ServiceLocator.Instance.Insights.TrackEvent((int)Analytics.FTUEventID.glideSuccess, null, -1);
                        Data.CurrentStateFTU = FTUState.StateBoostSuccessFTU;
                        tmpMessage = Branono.ServiceLocator.Instance.Localization.Get("Yeah!");
                        currentTypeText = TypeText.RewardText;
                        FTUAnimation.UpdateText(tmpMessage, currentTypeText);
                        deltaTime = 0f;
                        // This second assignment is the one that holds, so the machine continues
                        // in StateGlidSuccessFTU.
                        Data.CurrentStateFTU = FTUState.StateGlidSuccessFTU;
                    }
                    else
                    {
                        tmpMessage = Branono.ServiceLocator.Instance.Localization.Get("Hold press to glide!") + "\n" + string.Format(Branono.ServiceLocator.Instance.Localization.Get("Glide for {0} seconds"), timeGlide - (int)deltaTime);
                        FTUAnimation.UpdateText(tmpMessage, currentTypeText);
                        deltaTime += Time.deltaTime;
                    }
                }
                else
                {
                    tmpMessage = Branono.ServiceLocator.Instance.Localization.Get("Hold press to glide!") + "\n" + string.Format(Branono.ServiceLocator.Instance.Localization.Get("Glide for {0} seconds"), timeGlide - (int)deltaTime);
                    FTUAnimation.UpdateText(tmpMessage, currentTypeText);
                    deltaTime = 0f;
                }
                break;

            case FTUState.StateGlidSuccessFTU:
                deltaTime += Time.deltaTime;
                // After 3 s the energy prompt replaces the reward text.
                if (deltaTime >= sleepTime * 6)
                {
                    currentTypeText = TypeText.NormalText;
                    tmpMessage = Branono.ServiceLocator.Instance.Localization.Get("Refill the gauge!") + "\n" + Branono.ServiceLocator.Instance.Localization.Get("Catch some energy bubbles");
                    FTUAnimation.UpdateText(tmpMessage, currentTypeText);
                    FTUAnimation.StopAnimation();
                    deltaTime = 0.0f;
                    Data.CurrentStateFTU = FTUState.PrepareEnergy;
                }
                break;

            case FTUState.PrepareEnergy:
                deltaTime += Time.deltaTime;
                // After another 3 s the energy prefab is placed at (1, 1, 1), the gauge gets
                // Refill(300) and gliding stays enabled.
                if (deltaTime >= sleepTime * 6)
                {
                    var bonusEnergy = (GameObject)Resources.Load("Prefabs/EnergyFTU");
                    bonus = (GameObject)Instantiate(bonusEnergy, Vector3.one, Quaternion.identity);
                    Gauge.Refill(300);
                    Player.IsGliderDisabled = false;
                    Data.CurrentStateFTU = FTUState.StateRefillGaugeFTU;
                }
                break;

            case FTUState.StateRefillGaugeFTU:
                // bonusCaughtCount is raised by OnCollisionObstacle. Once it reaches
                // bonusStepCount, the spawned bonus object is destroyed and the state moves on to
                // StateSuccess.
                if (bonusCaughtCount >= bonusStepCount)
                {
                    Branono.ServiceLocator.Instance.Insights.TrackEvent((int)Analytics.FTUEventID.gaugeRefilled, null, -1);
                    isBubbleDisplayed = false;
                    FTUAnimation.DisplayBubble(false);
                    tmpMessage = Branono.ServiceLocator.Instance.Localization.Get("Yeah!");
                    currentTypeText = TypeText.RewardText;
                    FTUAnimation.UpdateText(tmpMessage, currentTypeText);
                    Destroy(bonus);
                    deltaTime = 0.0f;
                    Data.CurrentStateFTU = FTUState.StateSuccess;
                }
                break;

            case FTUState.StateTouchDown:
                deltaTime += Time.deltaTime;
                // After 3 s the landing instructions and the long-press animation appear.
                if (deltaTime >= sleepTime * 6)
                {
                    FTUAnimation.PlayAnimationLongTap();
                    FTUAnimation.DisableAnimation(false);
                    tmpMessage = Branono.ServiceLocator.Instance.Localization.Get("Hold press to glide and land safely when you're near the ground");
                    currentTypeText = TypeText.NormalText;
                    FTUAnimation.UpdateText(tmpMessage, currentTypeText);
                    Data.CurrentStateFTU = FTUState.StateTouchDownReward;
                }
                break;

            case FTUState.StateTouchDownReward:
                // successTouchDown comes from the OnStop handler, so only a crash-free stop ends
                // this step.
                if (successTouchDown)
                {
                    Branono.ServiceLocator.Instance.Insights.TrackEvent((int)Analytics.FTUEventID.landSuccess, null, -1);
                    FTUAnimation.StopAnimation();
                    tmpMessage = Branono.ServiceLocator.Instance.Localization.Get("Great!");
                    deltaTime = 0.0f;
                    currentTypeText = TypeText.RewardText;
                    FTUAnimation.UpdateText(tmpMessage, currentTypeText);
                    Data.CurrentStateFTU = FTUState.StateReloadScene;
                }
                break;

            case FTUState.StateReloadScene:
                deltaTime += Time.deltaTime;
                // After 3 s a fade starts; OnFadeInFinished then sets StateSuccess and reloads
                // FTUScene.
                if (deltaTime >= sleepTime * 6)
                {
                    Transition.FadeIn();
                    Data.CurrentStateFTU = FTUState.StateReloadSceneWait;
                }
                break;

            // Shows the final prompt once and moves on in the same step.
            case FTUState.StateSuccess:
                currentTypeText = TypeText.NormalText;
                tmpMessage = Branono.ServiceLocator.Instance.Localization.Get("Now go as far as possible!");
                FTUAnimation.UpdateText(tmpMessage, currentTypeText);
                Data.CurrentStateFTU = FTUState.StateEndFTU;
                deltaTime = 0.0f;
                break;

            case FTUState.StateEndFTU:
                deltaTime += Time.deltaTime;
                // After 3 s the text is cleared and an enemy prefab is spawned and configured for
                // this run, with a single life and no alarm.
                if (deltaTime >= sleepTime * 6) {
                    Branono.ServiceLocator.Instance.Insights.TrackEvent((int)Analytics.FTUEventID.ftuCompleted, null, -1);
                    currentTypeText = TypeText.NoneText;
                    tmpMessage = string.Empty;
                    FTUAnimation.UpdateText(tmpMessage, currentTypeText);

                    //présenter le cauchemar
                    var nightmare = (GameObject)Resources.Load("Prefabs/Nightmare");
                    GameObject ennemy = (GameObject)Instantiate(nightmare, Vector3.zero, Quaternion.identity);
                    nightmareController = ennemy.transform.GetChild(0).GetComponent<NightmareController>();
                    nightmareController.activateOnLaunch = false;
                    nightmareController.isActive = true;
                    nightmareController.maxLives = 1;
                    nightmareController.currentLives = 1;
                    nightmareController.maxDistance = 18f;
                    nightmareController.timer = 0.0f;
                    nightmareController.useAlarm = false;
                    // Distance is rebased here so that StateRunXM counts from zero; for example, a
                    // player at 120 later reads 0 and then grows from there.
                    AlreadyRunDistance = currentDistance;
                    currentDistance = 0f;

                    Data.CurrentStateFTU = FTUState.StateRunXM;
                }
                break;

            case FTUState.StateRunXM:
                // "F0" rounds to whole units, so 42.6 is shown as "43 M".
                FTUAnimation.UpdateDistance(currentDistance.ToString("F0") + " M");
                // The run ends past distanceToEnd (85 by default) or as soon as the enemy catches
                // the player.
                if (currentDistance > distanceToEnd || nightmareController.hasCaughtPlayer) {
                    Branono.ServiceLocator.Instance.Insights.TrackEvent((int)Analytics.FTUEventID.ftuDistanceReached, null, -1);
                    Data.CurrentStateFTU = FTUState.StateNightmareAppears;
                }
                break;

            case FTUState.StateNightmareAppears:
                FTUAnimation.UpdateDistance(currentDistance.ToString("F0") + " M");
                // Setting lives to 0 takes one step; the following state then waits for the catch.
                nightmareController.currentLives = 0;
                Data.CurrentStateFTU = FTUState.StateWaitNightmare;
                break;

            case FTUState.StateWaitNightmare:
                FTUAnimation.HideDistance();
                // On the catch, the alarm prefab is attached to the animation camera at local z =
                // 1, and its completion loads the menu scene.
                if (nightmareController.hasCaughtPlayer) {
                    var warningRes = Resources.Load("Prefabs/AlarmFTU") as GameObject;
                    GameObject warningFTU = (GameObject)Instantiate(warningRes, Vector3.zero, Quaternion.identity);
                    warningFTU.transform.parent = FTUAnimation.camAnimation.transform;
                    warningFTU.transform.localPosition = new Vector3(0f, 0f, 1f);
                    AlarmController ac = warningFTU.transform.GetChild(0).GetComponent<AlarmController>();
                    ac.OnAlarmComplete += OnAlarmComplete;

                    Data.CurrentStateFTU = FTUState.StateWakeUP;
                }
                break;
        }
    }

    #endregion


    #region Camera
    /// <summary>
    /// Base wait unit for UpdateState; the timed states use multiples of it.
    /// </summary>
    private float sleepTime = 0.5f;// == jouer chaque case un par un
    /// <summary>
    /// Idle seconds before FixedUpdate turns the touch hint on.
    /// </summary>
    private float timeSleep = 2.0f;

    /// <summary>
    /// Unity serializes these public fields, so the defaults shown here can be overridden per
    /// instance in the inspector.
    /// </summary>
    public int timeGlide = 2;
    public int distanceToEnd = 85;
    public int distanceToSuccessFTU;

    /// <summary>
    /// Impulse applied after each rescue from a freeze.
    /// </summary>
    public Vector2 onRekickHelpFTU = new Vector2(35.0f, 50.0f);
    public int bonusStepCount = 3;

    #endregion

    /// <summary>
    /// Raised by OnCollisionObstacle and compared with bonusStepCount in StateRefillGaugeFTU.
    /// </summary>
    private int bonusCaughtCount = 0;

    /// <summary>
    /// Set by OnStop and cleared by OnRestart; while true, FixedUpdate skips UpdateState.
    /// </summary>
    private bool pauseFTU;

    /// <summary>
    /// Found in Initialize under the HUD; GlideEnergy drives it.
    /// </summary>
    private TimeCounter timeCounter;

    /// <summary>
    /// True while ShowGlidePathCoroutine is spawning bubbles.
    /// </summary>
    private bool isEnergyCoroutinePlaying;

    /// <summary>
    /// Shows some energy and display glide path
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    System.Collections.IEnumerator ShowGlidePathCoroutine(int count)
    {
        isEnergyCoroutinePlaying = true;
        // With start 10 and count 20, i runs from 11 to 30, one bubble every 0.25 s, so the trail
        // takes 5 s of scaled time.
        int start = 10;
        for(int i = start + 1; i <= start + count; i++)
        {
            // x goes forward by 3 × i (33 to 90), and y follows vertical speed as velocity.y × i /
            // 10; for example, velocity.y −5 at i = 11 gives −5.5.
            var position = Movable.Position + new Vector3(i * 3, Movable.Velocity.y * i * 3 / 30, 0); //Handmade physics :D
            GameObject energyBonus = Instantiate(energyPrefab, position, Quaternion.identity) as GameObject; //Pop some energy
            
            // Each bubble starts at zero scale and grows to 0.5 over 0.1 s through HOTween.
            energyBonus.transform.localScale = Vector3.zero;
            HOTween.To(energyBonus.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(.5f,.5f,.5f)).Ease(EaseType.Linear));
            energyBonus.GetComponent<ElementController>().destroyOnLeave = true;
            yield return new WaitForSeconds(0.25f);
        }
        isEnergyCoroutinePlaying = false;
    }

    private GameObject energyPrefab;
	public GameObject balloon;

    #region alarm

    /// <summary>
    /// When alarm animation complete, load the next scene
    /// </summary>
    private void OnAlarmComplete()
    {
        // The alarm's completion event leads here and leaves the tutorial for the menu scene.
        Application.LoadLevel("FTUMenuScene");
    }

    #endregion

    private void OnFadeInFinished()
    {
        // The state is set before the reload. If Data outlives the reload, Initialize sees
        // StateSuccess rather than NoFTU and skips the player's tutorial setup.
        Data.CurrentStateFTU = FTUState.StateSuccess;
        Application.LoadLevel("FTUScene");
    }

    /// <summary>
    /// Detaches the Transition and Player handlers that Initialize attached, including both OnStop
    /// handlers.
    /// </summary>
    public void Clear()
    {
        this.Transition.OnFadeInFinished -= OnFadeInFinished;
        this.Player.OnCollision -= OnCollisionObstacle;
        this.Player.OnStop -= OnSuccessTouchDown;
        this.Player.OnDistanceUpdated -= this.OnPlayerDistanceUpdated;
        this.Player.OnStop -= OnStop;
        this.Player.OnRestart -= OnRestart;
    }
}
