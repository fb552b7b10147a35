/*
 * Drives a physics-based player that is fired from a launcher, then boosts, glides, bounces off
 * the ground, slides and finally drifts to a halt. Start reads the equipped items and sums their
 * vectors and costs into per-action braking, impulse and consumption fields, then lets balancing
 * data overwrite the tuning values. Each FixedUpdate is gated by ProcessLaunch; while moving it
 * runs ground contact, landing and input handling, then weight, air friction, tilt, Delta and
 * animation. Every velocity change goes through ApplyBraking or ApplyImpulse, and boosting,
 * bouncing and gliding all draw on the shared gauge, whose regeneration pauses while gliding.
 */
using Branono;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : EngineBehaviour, IGamePlayer, IMovable
{
    /// <summary>
    /// Child index of the marker whose scaled local position gives the player's bottom point, used
    /// to seat the player on the launcher and to place the shadow.
    /// </summary>
    private const int INDEX_BOTTOM = 0;
    private const float EPSILON = 0.01f;
    /// <summary>
    /// Gravity scale used while airborne; it is set to zero before launch, while sliding on the
    /// ground and once movement is stopped.
    /// </summary>
    private const float GRAVITY = 1f;

    public const string ANIM_IDLE = "Base";
    public const string ANIM_BOOST = "Boost";
    public const string ANIM_BOUNCE = "Rebond";
    public const string ANIM_DEPLOY = "Plane";
    public const string ANIM_FOLDING = "Plane2";
    public const string ANIM_CRASHING = "Crash";
    public const string ANIM_LANDING = "Atterissage";

    public const string COLLIDER_LAUNCH = "LaunchCollider";
    public const string PARTICLES_BOOST = "BoostParticles";
    public const string SHADOW = "Shadow";

    /// <summary>
    /// Inspector defaults; LoadBalancingData overwrites every value in this group except
    /// groundHeight and distanceParallax when balancing data is filled.
    /// </summary>
    public float targetGlidingAngle = 0.25f;
    public float lowGauge = 0.1f;
    public float rotationFactor = 0.2f;
    public float groundHeight = 3f;
    public float groundFriction = 0.01f;
    public float crashAngle = 0.1f;
    public float gameOverSpeed = 2.5f;
    public float distanceParallax = 0.8f;

    /// <summary>
    /// Item ids used by LoadItems, together with item4, only when forceConfig is set; otherwise the
    /// equipped items are used.
    /// </summary>
    public int item1 = 1;
    public int item2 = 4;
    public int item3 = 7;

    public float airFrictionValue = 0.01f;        // Friction force when flying  min: 0.00 / max: 0.10
    public float airFrictionSpeed = 10f;        // Speed limit where friction is active  min: 0 / max: 100

    /// <summary>
    /// After a paid boost, one more boost within this many seconds costs nothing and ends the free
    /// window.
    /// </summary>
    public float freeRekickDuration = 0.4f;        // Duration for free Boost 
    /// <summary>
    /// Only a horizontal speed above this value tilts the player along its flight path.
    /// </summary>
    private const float MinRotateSpeed = 2.5f;  // Speed limit from which player angles the glider
    private Transform Transform { get; set; }
    private Rigidbody2D Rigidbody2D { get; set; }
    private DBSprite BaseSprite { get; set; }
    private DBSprite GliderSprite { get; set; }
    private ParticleSystem Particles { get; set; }
    private LauncherController launcher { get; set; }

    public Vector3 Delta { get; private set; }
    /// <summary>
    /// The setter also moves previousPosition so that a teleport is not counted in the next Delta.
    /// </summary>
    public Vector3 Position { get { return Transform.position; } set { Transform.position = value; previousPosition = value; } }
    public Vector2 Velocity { get { return Rigidbody2D.velocity; } }
    public float Magnitude { get { return Rigidbody2D.velocity.magnitude; } }
    public float Ballast { get; set; }

    private Vector3 previousPosition;

    /// <summary>
    /// Braking vectors hold, per axis, the fraction of current velocity removed; impulse vectors
    /// are velocity changes. All of them are summed from items in LoadItems.
    /// </summary>
    private Vector2 onRekickBraking;
    private Vector2 onRekickImpulse;
    private float onRekickConsumption;

    private Vector2 onDeployBraking;
    private Vector2 onGlideBraking;
    private Vector2 onGlideLift;
    private float onGlideConsumption;

    private Vector2 onBounceBraking;
    private Vector2 onBounceImpulse;
    private float onBounceConsumption;

    /// <summary>
    /// Velocity change applied by Continue when play resumes.
    /// </summary>
    public Vector2 onContinueImpulse;

    /// <summary>
    /// Summed over every loaded item, whatever its type.
    /// </summary>
    private float solidity, weight, ticksPerSecond;
    private float currentGlidingAngle;
    /// <summary>
    /// Extra horizontal drift per fixed step after stopping. It shrinks each step until it falls
    /// below EPSILON.
    /// </summary>
    private float addDistance;

    public int collectiblesDeltaOnCrash = 0;

    private ShakeCamera shakeCam;

    private float launchForce;
    private bool isLaunched;
    /// <summary>
    /// OnLaunch fires only on the change from not launched to launched; setting the same value
    /// again does nothing.
    /// </summary>
    public bool IsLaunched
    {
        get { return isLaunched; }

        set
        {
            if (isLaunched != value)
            {
                isLaunched = value;
                if (isLaunched && OnLaunch != null) OnLaunch();
            }
        }
    }

    private bool isStopped;
    /// <summary>
    /// OnStop fires only when the player becomes stopped after having been launched.
    /// </summary>
    public bool IsStopped
    {
        get { return isStopped; }
        private set
        {
            if (isStopped != value)
            {
                isStopped = value;
                if (isLaunched && isStopped && OnStop != null) OnStop();
            }
        }
    }

    private bool isGliding;
    /// <summary>
    /// On a real change only, this plays the deploy or folding animation and pauses gauge
    /// regeneration for as long as the glider is open.
    /// </summary>
    private bool IsGliding
    {
        get { return isGliding; }
        set
        {
            if (isGliding != value)
            {
                isGliding = value;
                if (!isGliding) PlayAnimation(ANIM_FOLDING);
                else PlayAnimation(ANIM_DEPLOY);

                gauge.IsRegenerating = !isGliding;
            }
        }
    }

    public bool IsGrounded { get; private set; }
    public bool IsImmobile { get; private set; }
    public bool IsLaunching { get; private set; }
    public bool HasCrashed { get; set; }

    /// <summary>
    /// Needs a cockpit that gives a non-zero bounce impulse and a tilt below crashAngle, which is
    /// the same tilt that counts as a crash on landing.
    /// </summary>
    public bool CanBounce
    {
        get { return onBounceImpulse != Vector2.zero && currentGlidingAngle < crashAngle; }
    }

    private IGauge gauge;

    [Inject]
    public IInputController InputController { get; set; }
    [Inject]
    public IPlayerData Data { get; set; }
    [Inject]
    public IItemList ItemList { get; set; }
    [Inject]
    public ISoundManager Sound { get; set; }
    [Inject]
    public ILevelData Level { get; set; }

    [Inject]
    public IBalancingData BalancingData { get; set; }

    public bool IsBoostDisabled { get; set; }
    public bool IsGliderDisabled { get; set; }
    public bool IsConsumptionDisabled { get; set; }
    public bool IsLaunchDisabled { get; set; }
    public bool HasBeenCaught { get; set; }

    public int item4;

    public bool forceConfig;

    /// <summary>
    /// Offset from the pivot to the player's bottom point, in world scale.
    /// </summary>
    private Vector3 bottom;
    /// <summary>
    /// Queued bounce impulses. Each ground contact dequeues one and bounces for free, and this
    /// takes priority over the cockpit bounce.
    /// </summary>
    public Queue<Vector2> bounceList;
    /// <summary>
    /// Multiplied by the total item solidity to scale obstacle braking.
    /// </summary>
    public Vector2 solidityFactor;
    public GameObject launchCollider;
    private float freeRekickTimer;
    private Transform Shadow;


    void Awake()
    {
        // These are cached in Awake so the properties are ready before Start or any other script
        // calls in.
        Rigidbody2D = GetComponent<Rigidbody2D>();
		Transform = GetComponent<Transform>();
    }

    protected override void Start()
    {
        base.Start();

        bounceList = new Queue<Vector2>();

        // Depends on component order: the first DBSprite is the body and the second is the glider.
        var sprites = GetComponents<DBSprite>();
        BaseSprite = sprites[0];
        GliderSprite = sprites[1];

        Particles = transform.FindChild(PARTICLES_BOOST).GetComponent<ParticleSystem>();
        Particles.renderer.sortingLayerName = "Player";

        Shadow = transform.FindChild(SHADOW);

        gauge = GetComponent<GaugeController>();

        shakeCam = Camera.main.transform.GetComponent<ShakeCamera>();

        Transform bottomTransform = transform.GetChild(INDEX_BOTTOM);
        // Local offset scaled to world size. For example, local (0,-0.5,0) at scale 2 gives
        // (0,-1,0), so launch point minus bottom puts the pivot one unit above the launch point
        // and the bottom exactly on it.
        bottom = Vector3.Scale(bottomTransform.localPosition, bottomTransform.lossyScale);

        GameObject launcherGameObject = GameObject.FindGameObjectWithTag("Launcher");
        if (launcherGameObject != null)
        {
            launcher = launcherGameObject.GetComponent<LauncherController>();
            this.Transform.position = launcher.GetLaunchPosition() - bottom;
        }

        // Gravity stays off until ProcessLaunch fires the player.
        Rigidbody2D.gravityScale = 0f;

		if(forceConfig)
			LoadItems(new int[] { item1, item2, item3, item4 });
		else 
			LoadItems(new int[] { Data.Equipment[ItemType.Cockpit], Data.Equipment[ItemType.Booster], Data.Equipment[ItemType.Glider], Data.Equipment[ItemType.Helmet] });

        PlayAnimation(ANIM_IDLE, true);

        // NaN means no launch swipe has been captured yet; UpdateLaunchForce and ProcessLaunch
        // both test for it.
        launchForce = float.NaN;

        launchCollider = this.transform.FindChild(COLLIDER_LAUNCH).gameObject;
        // Records an event carrying the equipped cockpit, booster and glider ids joined by
        // hyphens.
        ServiceLocator.Instance.Insights.TrackEvent(45900, InsightsTextDatasBuilder.Build(Data.Equipment[ItemType.Cockpit] + "-" + Data.Equipment[ItemType.Booster] + "-" + Data.Equipment[ItemType.Glider]));
        LoadBalancingData();
    }

    /// <summary>
    /// Runs after LoadItems, so it changes only tuning fields and never the item sums.
    /// </summary>
    void LoadBalancingData()
    {
        if (BalancingData.IsFilled)
        {
            groundFriction = BalancingData.PlayerGroundFrictionValue;
            airFrictionValue = BalancingData.PlayerAirFrictionValue;
            airFrictionSpeed = BalancingData.PlayerAirFrictionSpeed;
            gameOverSpeed = BalancingData.PlayerGameOverSpeed;
            lowGauge = BalancingData.PlayerLowGaugeValue;
            collectiblesDeltaOnCrash = BalancingData.PlayerCollectiblesDeltaOnCrash;
            targetGlidingAngle = BalancingData.PlayerTargetGlidingAngle;
            crashAngle = BalancingData.PlayerCrashAngle;
            rotationFactor = BalancingData.PlayerRotationFactor;
        }
    }

    /// <summary>
    /// Makes two passes. The first marks every known slot name as empty, with gliders kept apart
    /// from the other items. The second adds each equipped item's stats and marks its slot filled,
    /// so both sprites then show exactly the equipped parts.
    /// </summary>
    void LoadItems(int[] ids)
    {
        var glidersSlots = new Dictionary<string, bool>();
        var itemsSlots = new Dictionary<string, bool>();

        for (int i = 0; i < ItemList.Count; i++)
        {
            if (ItemList[i].Type == ItemType.Glider)
                glidersSlots[ItemList[i].SlotName] = false;
            else
                itemsSlots[ItemList[i].SlotName] = false;
        }


        for (int i = 0; i < ids.Length; i++)
        {
            var item = ItemList.GetItemById(ids[i]);

            // An id of 0 stands for an empty slot and adds nothing.
            if (item.Id == 0) continue;

            // Item types without a case here, such as the helmet, still add lift, solidity, weight
            // and ticks below.
            switch (item.Type)
            {
                case ItemType.Booster:
                    onRekickBraking += item.Vector1;
                    onRekickImpulse += item.Vector2;
                    onRekickConsumption += item.Consumption;
                    break;

                case ItemType.Cockpit:
                    onBounceBraking += item.Vector1;
                    onBounceImpulse += item.Vector2;
                    onBounceConsumption += item.Consumption;
                    break;

                case ItemType.Glider:
                    onDeployBraking += item.Vector1;
                    onGlideBraking += item.Vector2;
                    onGlideConsumption += item.Consumption;
                    break;
            }

            // Lift is vertical only and is summed across every item type.
            onGlideLift += new Vector2(0, item.Lift);
            solidity += item.Solidity;
            weight += item.Weight;
            ticksPerSecond += item.TicksPerSecond;

            if (item.Type == ItemType.Glider)
                glidersSlots[item.SlotName] = true;
            else
                itemsSlots[item.SlotName] = true;
        }

        BaseSprite.UpdateItemSlots(itemsSlots);
        GliderSprite.UpdateItemSlots(glidersSlots);

        // The gauge tick rate is the total of all items.
        gauge.TicksPerSecond = ticksPerSecond;
    }

    public bool IsTouchingGround()
    {
        return IsGrounded;
    }

    /// <summary>
    /// With resetInput the captured force is dropped. Otherwise the swipe's x is captured once,
    /// only while not launched, not disabled and not already captured, and a launch attempt starts
    /// at once.
    /// </summary>
    public void UpdateLaunchForce(bool resetInput)
    {
        if (resetInput)
        {
            launchForce = float.NaN;
            return;
        }

        if (!IsLaunched && !IsLaunchDisabled && float.IsNaN(launchForce))
        {
            launchForce = this.InputController.FullSwipe.x;

            Debug.Log("LaunchForce = " + launchForce);

            ProcessLaunch();
        }
    }

    /// <summary>
    /// Until ProcessLaunch reports a launch, nothing else runs. After that each step either
    /// simulates flight, lets a stopped player drift, or returns early once the player is immobile.
    /// </summary>
    void FixedUpdate()
    {
        if (!ProcessLaunch()) return;

        this.InputController.DisableShortTap = false;

        if (!IsStopped)
        {
            ProcessGroundCollision();
            ProcessGroundLanding();
            ProcessControls();

            if (OnDistanceUpdated != null)
                OnDistanceUpdated(transform.position.x * (1f - distanceParallax));
        }
        else if (!IsImmobile)
        {
            // Inside FixedUpdate Time.deltaTime is the fixed step. With 0.02 s, a drift of 0.5
            // shrinks by 0.02 each step and ends after about 25 steps.
            addDistance = Mathf.MoveTowards(addDistance, 0f, Time.deltaTime);

            if (addDistance < EPSILON)
            {
                // Set only once; later steps take the final else and return early.
                IsImmobile = true;

                if (OnImmobility != null)
                    OnImmobility();
            }
            else
                Transform.position = new Vector3(Transform.position.x + addDistance, Transform.position.y, Transform.position.z);
        }
        else return;

        // Runs for both flying and drifting steps, but neither method acts while the player is
        // grounded.
        ProcessWeightAndFriction();
        ProcessGlidingAngle();

        // Delta is this step's displacement, which includes any drift added above.
        Delta = Transform.position - previousPosition;
        previousPosition = Transform.position;

        UpdateAnimation();
    }

    void Update()
    {
        // Before launch the shadow sits on the launch point; after launch it follows x at ground
        // level and hides while the player is grounded.
        if (!IsLaunched)
        {
            Shadow.gameObject.SetActive(true);
            if (launcher != null)
                Shadow.position = launcher.GetLaunchPosition();
        }
        else
        {
            Shadow.gameObject.SetActive(!IsGrounded);
            Shadow.position = new Vector3(transform.position.x, groundHeight + bottom.y, Shadow.position.z);
            Shadow.rotation = Quaternion.identity;
        }

    }

    /// <summary>
    /// Turns off both glider use and gauge spending for the first-time flow.
    /// </summary>
    public void InitializePlayerFTU()
    {
        IsConsumptionDisabled = IsGliderDisabled = true;
    }

    /// <summary>
    /// Returns whether the player is launched, which FixedUpdate uses as its gate. Launching begins
    /// once a force is captured and the touch has been released. While the launcher has not
    /// finished, the player stays pinned to the launcher pose.
    /// </summary>
    bool ProcessLaunch()
    {
        if (IsLaunchDisabled) return false;

        if (!IsLaunched)
        {
            if (!float.IsNaN(launchForce) && !this.InputController.IsTouching)
                IsLaunching = true;

            if (IsLaunching)
            {
                float force = 0f;

                if (launcher != null)
                {
                    if (!launcher.UpdateLaunch(Time.deltaTime))
                    {
                        Transform.position = launcher.GetLaunchPosition() - bottom;
                        Transform.rotation = launcher.GetLaunchRotation();
                        return IsLaunched; // false
                    }

                    // Swipe times coefficient, clamped to the launcher's range. For example,
                    // coefficient 2 and swipe 10 give 20; with a max of 15 this becomes 15, plays
                    // highLaunch and raises OnSuccessPerfectLaunch. The min check comes second, so
                    // it wins if min exceeds max.
                    force = launcher.takeoffImpluseXCoeff * launchForce;

                    if (force > launcher.takeoffImpulseXMax)
                    {
                        force = launcher.takeoffImpulseXMax;
                        Sound.PlaySoundFX("highLaunch");
                        if (OnSuccessPerfectLaunch != null)
                            OnSuccessPerfectLaunch();
                    }

                    if (force < launcher.takeoffImpulseXMin)
                    {
                        force = launcher.takeoffImpulseXMin;
                    }
                }
                else
                    force = onRekickImpulse.x;

                // A force of zero or less leaves the player unlaunched with IsLaunching still set,
                // so the attempt repeats on later steps.
                if (force > 0f)
                {
                    Sound.PlayMusic("gameTheme", true);

                    launchCollider.SetActive(false);
                    InputController.Clear();
                    IsLaunched = true;
                    Rigidbody2D.gravityScale = GRAVITY;

                    // The vertical part is half the horizontal: a force of 15 gives a velocity
                    // change of (15, 7.5).
                    ApplyImpulse(new Vector2(force, force / 2f));
                    InputController.DisableShortTap = true;
                    Debug.Log("Launch force : x => " + force + " y => " + force / 2f);
                    force = 0f;

                    // The integer Random.Range excludes its upper bound, so one of three launch
                    // sounds is picked.
                    int index = UnityEngine.Random.Range(1, 4);
                    Sound.PlaySoundFX(index == 1 ? "launch1" : index == 2 ? "launch2" : "launch3");
                }
            }
        }

        return IsLaunched;
    }

    void ProcessGroundCollision()
    {
        // A contact means the player is at or below ground height and not moving upward, so an
        // upward bounce does not count as touching the ground again.
        if (Transform.position.y <= groundHeight && Rigidbody2D.velocity.y <= 0.0f)
        {
            if (!IsGrounded)
            {
                // Braking by Vector2.up removes all vertical velocity before snapping to the
                // ground, while horizontal speed is kept.
                ApplyBraking(Vector2.up);

                Transform.position = new Vector3(Transform.position.x, groundHeight, Transform.position.z);
                shakeCam.playShakeGround();
                IsGrounded = true;

                // Only a steep, non-crash landing plays this sound.
                if (currentGlidingAngle >= crashAngle)
                    Sound.PlaySoundFX("touchGround");
            }

            if (bounceList.Count != 0)
            {
                PlayAnimation(ANIM_BOUNCE);
                // Braking by Vector2.one cancels all velocity, so the resulting bounce is exactly
                // the queued vector.
                ApplyBraking(Vector2.one);
                ApplyImpulse(bounceList.Dequeue());
                IsGrounded = false;
                Sound.StopSoundFXRepeat();

                // A queued bounce also gives back the glider and the boost.
                IsGliderDisabled = false;
                IsBoostDisabled = false;
            }
            else if (CanBounce)
            {
                // If the gauge cannot pay, the player stays grounded and ProcessGroundLanding
                // treats the touch as a crash, because CanBounce already means the tilt is below
                // crashAngle.
                if (gauge.TryConsume(onBounceConsumption))
                {
                    PlayAnimation(ANIM_BOUNCE);
                    ApplyBraking(onBounceBraking);
                    ApplyImpulse(onBounceImpulse);
                    IsGrounded = false;
                    Sound.StopSoundFXRepeat();
                }
            }
        }
        else
        {
            IsGrounded = false;
            Sound.StopSoundFXRepeat();
        }
    }

    /// <summary>
    /// When grounded, a shallow tilt crashes and stops the player. Otherwise the player slides
    /// under ground friction until horizontal speed falls below gameOverSpeed, then lands and
    /// stops. Leaving the ground turns gravity back on.
    /// </summary>
    void ProcessGroundLanding()
    {
        if (IsGrounded)
        {
            if (currentGlidingAngle < crashAngle)
            {
                // A crash changes the birds counter by the configured delta; the loss sound plays
                // only if birds were held.
                if (collectiblesDeltaOnCrash != 0)
                {
                    if (Data.GetCounter("birds") != 0)
                        Sound.PlaySoundFX("birdOut");
                    Data.AddCounter("birds", collectiblesDeltaOnCrash);
                }

                HasCrashed = true;

                shakeCam.playShakeCrash();

                // After a crash the player drifts a little further than after a normal landing
                // (0.5 against 0.4).
                addDistance = 0.5f;
                DisableMovement(Vector2.one);
                PlayAnimation(ANIM_CRASHING);
                Sound.PlaySoundFX("crash");
            }
            else
            {
                Rigidbody2D.gravityScale = 0f;
                // Removes that fraction of horizontal velocity each step: 0.01 at vx = 10 leaves
                // 9.9.
                ApplyBraking(new Vector2(groundFriction, 0f));

                if (Rigidbody2D.velocity.x < gameOverSpeed)
                {
                    addDistance = 0.4f;
                    DisableMovement(Vector2.one);
                    PlayAnimation(ANIM_LANDING);
                    Sound.StopSoundFXRepeat();
                }
                else
                {
                    Sound.PlaySoundFXRepeat("sliding");
                }
            }
        }
        else Rigidbody2D.gravityScale = GRAVITY;
    }

    /// <summary>
    /// Handles taps only while the gauge is enabled. A short tap boosts, a held press opens the
    /// glider, and an open glider pays its cost every step.
    /// </summary>
    void ProcessControls()
    {
        //Boost Timer
        freeRekickTimer -= Time.deltaTime;

        if (!IsStopped && !HasBeenCaught)
        {
            if (gauge.IsEnabled)
            {
                if (InputController.ConsumeShortTap()) // BOOSTER
                {
                    float coefRebound = 1f;

                    if (!IsConsumptionDisabled)
                    {
                        // A boost inside the free window costs nothing and ends the window.
                        if (freeRekickTimer > 0)
                        {
                            freeRekickTimer = 0;
                        }
                        else
                        {
                            if (gauge.IsLowerToXPercent(10f))
                            {
                                Sound.PlaySoundFX("lowEnergy");
                            }

                            if (!gauge.TryConsume(onRekickConsumption))
                            {
                                // When the full cost cannot be paid, the boost is scaled by the
                                // factor ScaledConsume returns instead of being cancelled.
                                coefRebound = gauge.ScaledConsume(lowGauge, onRekickConsumption);
                            }
                            else
                            {
                                Sound.PlaySoundFX(UnityEngine.Random.Range(1, 3) != 1 ? "boost1" : "boost2", true);
                                Sound.PlaySoundFX("loseEnergyBoost");
                                shakeCam.playShakeBoost();
                                if (freeRekickTimer <= 0)
                                {
                                    // A paid boost opens the free window.
                                    freeRekickTimer = freeRekickDuration;
                                }
                            }
                        }
                    }
                    else
                    {
                        Sound.PlaySoundFX(UnityEngine.Random.Range(1, 3) != 1 ? "boost1" : "boost2", true);
                        Sound.PlaySoundFX("loseEnergyBoost");
                    }

                    // With boosting disabled the gauge is still charged and the effects still
                    // play, but velocity is left unchanged.
                    if (!IsBoostDisabled)
                    {
                        ApplyBraking(onRekickBraking * coefRebound);
                        ApplyImpulse(onRekickImpulse * coefRebound);

                        ServiceLocator.Instance.Insights.TrackEvent(170001);
                    }

                    Particles.Play();
                    PlayAnimation(ANIM_BOOST);
                    if (OnBoost != null)
                        OnBoost();
                }

                // MOUSE/FINGER DOWN - HAS BEEN PRESSED AND HOLD TO ACTIVATE GLIDER
                if (InputController.LongTap && !IsGrounded && !IsGliderDisabled) // GLIDER
                {
                    // Deployment needs the gauge above lowGauge and applies the deploy braking
                    // once, at opening.
                    if (gauge.Percentage > lowGauge && !IsGliding)
                    {
                        IsGliding = true;
                        Sound.PlaySoundFX("gliding");
                        ApplyBraking(onDeployBraking);
                        ServiceLocator.Instance.Insights.TrackEvent(170000);
                    }
                }
                else
                {
                    IsGliding = false;
                }

                // The glide cost is per second, so it is scaled by the step length. Each step it
                // is paid, braking and lift are applied; when it can no longer be paid, the glider
                // folds.
                if (IsGliding && gauge.TryConsume(onGlideConsumption * Time.deltaTime))
                {
                    ApplyBraking(onGlideBraking);
                    ApplyImpulse(onGlideLift);
                }
                else
                {
                    IsGliding = false;
                }
            }
            else
            {
                // Input is discarded while the gauge is disabled, so taps made then never fire
                // later.
                this.InputController.Clear();
            }
        }
    }

    void ProcessWeightAndFriction()
    {
        if (!IsGrounded)
        {
            // Pulls down by (weight + Ballast) / 100 each step: weight 30 and ballast 20 remove
            // 0.5 of vertical velocity per step.
            ApplyImpulse(new Vector2(0.0f, -(weight + Ballast) / 100.0f));

            // Air friction applies only above airFrictionSpeed, which caps top speed without
            // slowing slow flight.
            if (Rigidbody2D.velocity.x > airFrictionSpeed) ApplyBraking(new Vector2(airFrictionValue, 0));
        }
    }

    void ProcessGlidingAngle()
    {
        float angle = 0f;

        if (!IsGrounded)
        {
            if (rigidbody2D.velocity.x > MinRotateSpeed)
            {
                // Flight-path angle in radians, scaled. For example, velocity (10,-10) gives atan2
                // = -0.785, and with a factor of 0.2 the tilt is -0.157.
                angle = Mathf.Atan2(Rigidbody2D.velocity.y, Rigidbody2D.velocity.x) * rotationFactor;
            }

            // With t = deltaTime the tilt moves about 2% of the remaining gap per 0.02 s step:
            // toward targetGlidingAngle while gliding, toward zero otherwise.
            if (IsGliding)
                currentGlidingAngle = Mathf.Lerp(currentGlidingAngle, targetGlidingAngle, Time.deltaTime);
            else
                currentGlidingAngle = Mathf.Lerp(currentGlidingAngle, 0f, Time.deltaTime);

            angle += currentGlidingAngle;
        }

        // While grounded the angle stays zero, so the player lies flat.
        transform.rotation = new Quaternion(0f, 0f, angle, 1f);
    }

    /// <summary>
    /// With isActive true, movement resumes (the brake argument is ignored) and the glider opens.
    /// Otherwise the player is braked, stopped, gravity and collider are turned off, and the glider
    /// folds.
    /// </summary>
    public void DisableMovement(Vector2 brake, bool isActive = false)
    {
        if (isActive)
        {
            IsStopped = false;
            Rigidbody2D.gravityScale = GRAVITY;
            collider2D.enabled = true;

            IsGliding = true;
        }
        else
        {
            ApplyBraking(brake);
            IsStopped = true;
            Rigidbody2D.gravityScale = 0f;
            collider2D.enabled = false;

            IsGliding = false;
        }
    }

    bool AnimationIsPlaying()
    {
        return BaseSprite.IsPlaying || GliderSprite.IsPlaying;
    }

    /// <summary>
    /// Both sprites play the same animation. The null checks allow calls before Start has found the
    /// sprites.
    /// </summary>
    public void PlayAnimation(string animationName, bool isLooping = false)
    {
        if (BaseSprite != null)
            BaseSprite.PlayAnimation(animationName, isLooping);

        if (GliderSprite != null)
            GliderSprite.PlayAnimation(animationName, isLooping);
    }

    /// <summary>
    /// Returns one-shot animations (bounce, boost, folding) to idle, or to deploy while gliding,
    /// once both sprites finish. Idle, deploy, crash and landing are left as they are.
    /// </summary>
    void UpdateAnimation()
    {
        switch (BaseSprite.Animation)
        {
            case ANIM_IDLE:
                //Cas spécial
                break;

            case ANIM_BOUNCE:
                if (!AnimationIsPlaying())
                {
                    if (isGliding) PlayAnimation(ANIM_DEPLOY);
                    else PlayAnimation(ANIM_IDLE);
                }
                break;

            case ANIM_BOOST:
                if (!AnimationIsPlaying())
                    PlayAnimation(ANIM_IDLE);
                break;

            case ANIM_DEPLOY:
                //Cas spécial
                break;

            case ANIM_FOLDING:
                if (!AnimationIsPlaying())
                    PlayAnimation(ANIM_IDLE);
                break;

            case ANIM_CRASHING:
                //Cas spécial
                break;

            case ANIM_LANDING:
                //Cas spécial
                break;
        }
    }


    //COLLISION MANAGEMENT

    public event EventHandler OnLaunch;
    public event EventHandler OnStop;
    public event EventHandler OnImmobility;
	public event EventHandler OnRestart;
	public event EventHandler OnBoost;
    public event EventHandler OnSuccessPerfectLaunch;

    public event CollisionEventHandler OnCollision;
    public event DistanceUpdatedEventHandler OnDistanceUpdated;
    public event EventHandler OnPlayerLaunched;

    /// <summary>
    /// One collider may be a checkpoint, a bird and an obstacle at once. Each part is handled in
    /// turn, and the last match sets the type passed to OnCollision, which is Any when nothing
    /// matched.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collider)
    {
        ObstacleType onCollision = ObstacleType.Any;

        GameObject actualObject = collider.gameObject;

        var checkpoint = actualObject.GetComponent<CheckpointController>();

        if (checkpoint) //COLLECTIBLE - CHECKPOINT
        {
            //PASS THROUGH
            Data.AddCounter("checkpoints", 1);
            //SOUND
            if (Data.GetCounter("checkpoints") == Level.LevelConfig.Checkpoints)
            {
                Sound.PlaySoundFX("lastCheckpoint");
            }
            else
            {
                Sound.PlaySoundFX("checkpoint");
            }

            // The checkpoint impulse is computed from the top and bottom of the player's own
            // collider bounds.
            ApplyImpulse(checkpoint.GetImpulse(collider2D.bounds.max.y, collider2D.bounds.min.y));
            // on désactive le collider pour éviter des déclenchements multiple
            collider.enabled = false;
            // traitement spécifique bird / checkpoint
            checkpoint.Validate();

            onCollision = ObstacleType.Collectible;
        }

        var bird = actualObject.GetComponent<BirdController>();

        if (bird)   //COLLECTIBLE - BIRD (Inclus dans Collectible)
        {
            // The bird's rank is the counter value that AddCounter returns.
            bird.Rank = Data.AddCounter("birds", 1);
            Sound.PlaySoundFX("birdIn");

            // on désactive le collider pour éviter des déclenchements multiple
            collider.enabled = false;
            onCollision = ObstacleType.Collectible;
        }

        var obstacle = actualObject.GetComponent<ObstacleController>();
       
        if (obstacle != null)  //OBSTACLES
        {
            // Sounds are chosen by substrings of obstacle.ToString(), which for a component
            // includes its GameObject name.
            if (obstacle.ToString().Contains("BlackBomb"))
            {
                Sound.PlaySoundFX("bombImpact");
                Sound.PlaySoundFX("loseEnergyBomb");
            }
            else if (obstacle.ToString().Contains("Energy"))
            {
                Sound.PlaySoundFX("energyImpact");
            }
            else if (obstacle.ToString().Contains("Poulette"))
            {
                Sound.PlaySoundFX("pouletteSound", true);
            }
            else if (obstacle.ToString().Contains("Balloon"))
            {
                Sound.PlaySoundFX("balloonSound");
            }

            // Obstacle braking is scaled by solidityFactor times the total item solidity.
            ApplyObstacleBraking(obstacle.onCollisionBraking);
            ApplyImpulse(obstacle.onCollisionImpulse);

            gauge.Disable(obstacle.gaugeDisableDuration);
            gauge.Delta(obstacle.gaugeDelta);
            shakeCam.playShakeObstacle(obstacle.nbShake, obstacle.timeShake, obstacle.amplitudeShake);

            // A gauge drain or a disable counts as a malus. Otherwise energy objects are Energy,
            // or BigEnergy at an x scale of 2 or more, and anything else is a Bonus.
            if (obstacle.gaugeDelta < 0 || obstacle.gaugeDisableDuration > 0)
            {
                onCollision = ObstacleType.Malus;
                ServiceLocator.Instance.Insights.TrackEvent(170010);
            }
            else
                if (obstacle.ToString().Contains("Energy"))
                {
                    onCollision = ObstacleType.Energy;
                    if (actualObject.transform.localScale.x >= 2) onCollision = ObstacleType.BigEnergy;
                }
                else
                {
                    onCollision = ObstacleType.Bonus;
                }
                

            if (obstacle.collectiblesDelta != 0)
            {
                Data.AddCounter("birds", obstacle.collectiblesDelta);
                Sound.PlaySoundFX("birdOut");
            }

            // Disabled so that the same obstacle cannot trigger again.
            collider.enabled = false;

            if (obstacle.GetComponent<AnimationController>() != null)
                obstacle.SendMessage("OnCollisionStart", SendMessageOptions.DontRequireReceiver);
            else
                obstacle.SendMessage("OnCollisionEnd", SendMessageOptions.DontRequireReceiver);
        }

        if (OnCollision != null) OnCollision(onCollision);
	}

    /// <summary>
    /// Resumes after a stop: clears the crash and stop flags, turns gravity and the collider back
    /// on, snaps the player to ground height and applies onContinueImpulse before raising
    /// OnRestart.
    /// </summary>
    public void Continue()
    {
        PlayAnimation(ANIM_BOOST);
        HasCrashed = false;
        Rigidbody2D.gravityScale = GRAVITY;
        collider2D.enabled = true;

        this.IsGrounded = this.IsImmobile = this.IsStopped = false;

        Sound.StopSoundFXRepeat();
        Transform.position = new Vector3(Transform.position.x, groundHeight, Transform.position.z);
        ApplyImpulse(onContinueImpulse);

		if (OnRestart != null)
			OnRestart();
    }

    public void ApplyObstacleBraking(Vector2 velocityBraking)
    {
        // For example, braking (0.5, 0) with solidityFactor (0.1, 0.1) and solidity 3 becomes
        // (0.15, 0).
        ApplyBraking(Vector2.Scale(velocityBraking, solidityFactor * solidity));
    }

    public void ApplyBraking(Vector2 velocityBraking)
    {
        // The impulse is minus mass times velocity scaled per axis, so velocity changes by minus
        // velocity times the factor. With velocity (10,4) and factor (0.1,1) the result is (9,0);
        // a factor of 1 stops that axis, and a factor above 1 reverses it.
        velocityBraking = -this.Rigidbody2D.mass * Vector3.Scale(this.Rigidbody2D.velocity, velocityBraking);
        this.Rigidbody2D.AddForce(velocityBraking, ForceMode2D.Impulse);
    }

    public void ApplyImpulse(Vector2 velocityImpulse)
    {
        // Scaling by mass turns the argument into a direct velocity change, whatever the body's
        // mass.
        velocityImpulse *= this.Rigidbody2D.mass;
        this.Rigidbody2D.AddForce(velocityImpulse, ForceMode2D.Impulse);
    }
}
