/*
 * Renders the injected IGauge each frame. The fill sprite copies its percentage, a second sprite
 * trails behind on drops, the particle trail shortens with the fill, and a warning blinks below
 * seuilWarning. The gauge's parent slides in on entering GAME and slides out on leaving it or when
 * the player is caught. Disabling turns the gauge black with a skull and an endless shake, and
 * enabling restores the white colours.
 */
using UnityEngine;
using Holoville.HOTween;

public class UpdateGauge : EngineBehaviour
{
	public Camera cameraGauge;
	
	public float seuilWarning;
		
	private bool isDisplay = false;
	private Vector3 positionGauge;
	
	[Inject]
	public IGauge Gauge { get; set; }
	
	[Inject]
	public IGameController Game { get; set; }
	
	[Inject]
	public IGamePlayer Player { get; set; }
    
	private bool isDisable = false;
    private Transform skull;
    private Sequence sqShakeGauge;
    
    private UISprite gaugeSprite;
    private UISprite gaugetmpSprite;
    private UISprite gaugeEmpty;
    
    private Transform warning;
    private UISprite warningSprite;
    
    private ParticleSystem particles;
	private ParticleSystem.Particle[] tempParticles = new ParticleSystem.Particle[500];
    private float lifeTimeParticlesInit;
    private Transform particleTransform;

    private const int INDEX_SKULL = 0;
    private const int INDEX_GAUGE_TMP = 1;
    private const int INDEX_GAUGE_EMPTY = 2;
    private const int INDEX_WARNING = 3;
    private const int INDEX_PARTICLE = 4;

    private Transform ThumbGauge;
    private const string NAME_THUMB_GAUGE = "ThumbGauge";
    private float ThumbGaugeInit;
    private float HeightGauge;

    protected override void Start()
    {
		base.Start();

        // Captured before HideGauge moves the parent off-screen, so ShowGaugeWithAnimation can
        // return it to this x.
        positionGauge = transform.parent.position;
        HideGauge();
        
        // The children must be ordered skull, trailing gauge, empty gauge, warning, particles,
        // matching the INDEX_ constants.
        skull = transform.GetChild(INDEX_SKULL);
        
        gaugeSprite = GetComponent<UISprite>();
        gaugetmpSprite = transform.GetChild(INDEX_GAUGE_TMP).GetComponent<UISprite>();
        gaugeEmpty = transform.GetChild(INDEX_GAUGE_EMPTY).GetComponent<UISprite>();
        
        warning = transform.GetChild(INDEX_WARNING);
        warningSprite = warning.GetComponent<UISprite>();
        
        particleTransform = transform.GetChild(INDEX_PARTICLE);
        particles = particleTransform.GetComponent<ParticleSystem>();
        lifeTimeParticlesInit = particles.startLifetime;

        ThumbGauge = transform.FindChild(NAME_THUMB_GAUGE).transform;
        ThumbGaugeInit = ThumbGauge.localPosition.y;
        HeightGauge = gaugeSprite.height;
    }
    
    private void MoveParticles ()
    {
		int count = particles.GetParticles(tempParticles);

		for (int i = 0; i < count; i++) 
        {
            // Kills particles whose remaining lifetime is under start lifetime × (1 − fill). For
            // example, with a 2 s lifetime and a fill of 0.25 the cut is 1.5 s, so particles live
            // only 0.5 s; at full fill nothing is cut.
            if (tempParticles[i].lifetime < lifeTimeParticlesInit - (lifeTimeParticlesInit * gaugeSprite.fillAmount))
            {
                tempParticles[i].lifetime = 0f;
            }
		}

		particles.SetParticles(tempParticles, count);
    }

	private void Update ()
	{
        MoveParticles();
        
        gaugeSprite.fillAmount = Gauge.Percentage;
        
        // The trailing sprite drains toward a lower fill at a third per unscaled second, so a drop
        // from 0.8 to 0.5 takes 0.9 s. A rise snaps it up at once. Neither branch runs while the
        // gauge is disabled.
        if (gaugetmpSprite.fillAmount >= gaugeSprite.fillAmount && Gauge.IsEnabled)
        {
            gaugetmpSprite.fillAmount = Mathf.MoveTowards(gaugetmpSprite.fillAmount, gaugeSprite.fillAmount, Time.unscaledDeltaTime / 3f);
        }
        else if (Gauge.IsEnabled)
        {
            gaugetmpSprite.fillAmount = gaugeSprite.fillAmount;
        }
			
        

        
		if (!isDisplay && Game.State == GameState.GAME)
        {
			isDisplay = true;
			ShowGaugeWithAnimation ();
		} 
		else if (isDisplay && !(Game.State == GameState.INIT || Game.State == GameState.GAME) || Player.HasBeenCaught)
		{
			isDisplay = false;
			HideGaugeWithAnimation ();
		}

        // isDisable makes each switch run once per change rather than every frame. EnableGauge can
        // rely on sqShakeGauge because it only runs after DisableGaugeAnimation has created it.
        if (!Gauge.IsEnabled && !isDisable)
        {
            isDisable = true;

            DisableGaugeAnimation();
        }
        else if (Gauge.IsEnabled && isDisable)
        {
            isDisable = false;

            EnableGauge();
        }
            
        if (Gauge.Percentage < seuilWarning && Gauge.IsEnabled)
        {
            if (!warning.gameObject.activeSelf)
            {
                warning.gameObject.SetActive(true);
                
                warningSprite.alpha = 0.2f;
            }
        }
        else
        {
            if (warning.gameObject.activeSelf)
            {
                warning.gameObject.SetActive(false);
            }
        }

        // Blinks the warning alpha between 0.2 and 0.9; PingPong over 0.7 at double time speed
        // takes 0.35 s per sweep.
        if (warning.gameObject.activeSelf)
        {
            warningSprite.alpha = 0.2f + Mathf.PingPong(Time.time * 2f, .7f);
        }
		
		
        Gauge.Thumb = new Vector3(this.transform.parent.position.x, ThumbGauge.position.y, 0f);
	}
    
    private void DisableGaugeAnimation ()
    {
        skull.gameObject.SetActive(true);

        gaugetmpSprite.fillAmount = 1f;
        Color color = Color.black;
        gaugeSprite.color = 
            gaugeEmpty.color = 
            gaugetmpSprite.color = color;
        
        // Loops -1 with Yoyo repeats the two 0.1 s rotation steps endlessly, shaking the parent
        // about z.
        sqShakeGauge = new Sequence (new SequenceParms().Loops(-1, LoopType.Yoyo));
        sqShakeGauge.Append(HOTween.To(transform.parent, .1f, new TweenParms().Prop("rotation", new Vector3(0, 0, 1.0f))));
        sqShakeGauge.Append(HOTween.To(transform.parent, .1f, new TweenParms().Prop("rotation", new Vector3(0, 0, 0.0f))));
        sqShakeGauge.Play();
        
        particleTransform.gameObject.SetActive(false);
    }
    
    private void EnableGauge ()
    {
        skull.gameObject.SetActive(false);

        Color color = Color.white;
        gaugeSprite.color = 
            gaugeEmpty.color = 
            gaugetmpSprite.color = color;
        gaugetmpSprite.fillAmount = gaugeSprite.fillAmount;
        
        // Limits the shake sequence to one loop instead of the endless count it was built with.
        sqShakeGauge.loops = 1;
        
        particleTransform.gameObject.SetActive(true);
    }
	
	public void HideGauge()
	{
		// Parks the parent left of the camera rect's x by 0.3 of its width, keeping y and z; the
		// animated hide goes to 0.5 of the width.
		this.transform.parent.position = new Vector3(CameraUtils.GetCameraRect(cameraGauge).x - CameraUtils.GetCameraRect(cameraGauge).width * 0.3f, transform.parent.position.y, transform.parent.position.z);
	}
	
	public void ShowGaugeWithAnimation()
	{
		HOTween.To(this.transform.parent, 1.0f, new TweenParms().Prop("position", new PlugVector3X(positionGauge.x)));
	}
	
	public void HideGaugeWithAnimation()
	{
		HOTween.To(this.transform.parent, 1.0f, new TweenParms().Prop("position", new PlugVector3X(CameraUtils.GetCameraRect(cameraGauge).x - CameraUtils.GetCameraRect(cameraGauge).width * 0.5f)));
	}
}
