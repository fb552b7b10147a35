/*
 * Shows touch feedback: two sprites start invisible, then PlayShortAnim moves them to the pointer,
 * makes them opaque, and tweens them larger while fading out, the second wave trailing by 0.1 s.
 */
using UnityEngine;
using Holoville.HOTween;

public class FeedBackTouchWheel : EngineBehaviour {

    [Inject]
    public IInputController InputController { get; set; }

    private Vector2 position;
	public Camera cam;

	public Transform lowWave;

	/// <summary>
	/// Duration in seconds of each fade and scale tween.
	/// </summary>
	private float timeAnim = 0.4f;
	
	
	protected override void Start ()
    {
		base.Start();
		
		// Alpha 0 hides both sprites until the first PlayShortAnim call.
		this.renderer.material.color = new Color(1,1,1,0) ;
		this.lowWave.renderer.material.color = new Color(1,1,1,0) ;
	}
	
	public void PlayShortAnim ()
    {
		// Pointer converted to world space at z = 1, then Vector3.forward pushes it to z = 2.
		this.transform.position = new Vector3(this.cam.ScreenToWorldPoint(Input.mousePosition).x, this.cam.ScreenToWorldPoint(Input.mousePosition).y, 1.0f) + Vector3.forward;

        // Scale restarts from zero on each call so the ripple grows out of the touch point.
        transform.localScale = new Vector3 (0.0f,0.0f,1.0f);
		this.renderer.material.color = new Color(1,1,1,1) ;

        lowWave.localScale = new Vector3 (0.1f,0.1f,1.0f);
		this.lowWave.renderer.material.color = new Color(1,1,1,1) ;
		
		HOTween.To (renderer.material, timeAnim,new TweenParms().Prop("color", new Color ( 1,1,1,0 ) )  );

		HOTween.To (transform,  timeAnim, new TweenParms().Prop("localScale", new Vector3 (0.8f,0.8f,1.0f)));
		 
		
		HOTween.To (lowWave.renderer.material, timeAnim,new TweenParms().Prop("color", new Color (1,1,1,0) ) .Delay(0.1f)  );

		HOTween.To (lowWave,   timeAnim, new TweenParms().Prop("localScale", new Vector3 (0.8f,0.8f,1.0f)).Delay(0.1f));	
	}

}
