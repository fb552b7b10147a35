/*
 * Shows touch feedback during play. The sprite follows the finger while touching, and it grows and
 * fades in during a long tap. On a short tap it flashes fully visible and then fades while
 * growing, with a second wave following 0.1 s later. Both start invisible.
 */
using UnityEngine;
using Holoville.HOTween;

public class FeedBackTouch : EngineBehaviour {
	
    [Inject]
    public IInputController InputController { get; set; }
    
    [Inject]
	public IGameController Game { get; set; }

	[Inject]
	public IGamePlayer Player { get; set; }

    private Vector2 position;
    public Camera cam;

    private bool isRunningLongTap=false;

    public Transform lowWave;

    private float timeAnim = 0.4f;

    protected override void Start ()
    {
		base.Start();
		
		 this.renderer.material.color = new Color(1,1,1,0) ;
        this.lowWave.renderer.material.color = new Color(1,1,1,0) ;
	}
	
	void Update ()
    { 
        if(this.InputController.IsTouching)
        {
			transform.position = new Vector3(this.cam.ScreenToWorldPoint(Input.mousePosition).x, this.cam.ScreenToWorldPoint(Input.mousePosition).y, 1.0f);
        }

		// The start animation is launched only once per long tap. isRunningLongTap also makes the
		// end animation play once, after the long tap stops or the game leaves GAME.
		if(this.InputController.LongTap && this.Game.State == GameState.GAME && !this.Player.IsGliderDisabled)
        {
            if(!isRunningLongTap)
            {
                transform.localScale = new Vector3 (0.0f,0.0f,1.0f);
				this.renderer.material.color = new Color(1,1,1,0) ;
				
				playLongAnimStart();
				isRunningLongTap = true;
            }
        }
		else if(this.InputController.ShortTap && this.Game.State == GameState.GAME)
        {
			// A short tap first resets to full opacity at zero scale, so each tap replays its
			// animation from the beginning.
			this.renderer.material.color = new Color(1,1,1,1) ;
			
			
            transform.localScale = new Vector3 (0.0f,0.0f,1.0f);

            lowWave.localScale = new Vector3 (0.1f,0.1f,1.0f);
			
			this.lowWave.renderer.material.color = new Color(1,1,1,1) ;
			
			
			
            playShortAnim();
			
        }
        else if(isRunningLongTap)
        {
            isRunningLongTap = false;
            playLongAnimEnd();
        }
	}

	private void playLongAnimEnd()
    {
		// Fades out and shrinks to zero over timeAnim (0.4 s), so the next long tap grows from
		// nothing.
		HOTween.To (renderer.material, timeAnim,new TweenParms().Prop("color", new Color ( 1,1,1,0 ) )  );

		HOTween.To (transform, timeAnim,new TweenParms().Prop("localScale", new Vector3 (0.0f,0.0f,1.0f)));
    }

	private void playLongAnimStart()
    {
		HOTween.To (renderer.material, timeAnim,new TweenParms().Prop("color", new Color ( 1,1,1,0.75f ) )  );

		HOTween.To (transform, timeAnim,new TweenParms().Prop("localScale", new Vector3 (0.8f,0.8f,1.0f)));
    }

	private void playShortAnim()
    {
		HOTween.To (renderer.material, timeAnim,new TweenParms().Prop("color", new Color ( 1,1,1,0 ) )  );

		HOTween.To (transform,  timeAnim, new TweenParms().Prop("localScale", new Vector3 (0.8f,0.8f,1.0f)));
		// The wave's fade and growth start 0.1 s after those of the main sprite. Both finish with
		// alpha 0 at a scale of 0.8.
		HOTween.To (lowWave.renderer.material, timeAnim,new TweenParms().Prop("color", new Color (1,1,1,0) ).Delay(0.1f)  );

		HOTween.To (lowWave,   timeAnim, new TweenParms().Prop("localScale", new Vector3 (0.8f,0.8f,1.0f)).Delay(0.1f));	
    }
}
