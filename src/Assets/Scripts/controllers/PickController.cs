using UnityEngine;
using DarkTonic.MasterAudio;
using Holoville.HOTween;


public class PickController : EngineBehaviour {

    /// <summary>
    /// The sound manager.
    /// </summary>
    [Inject]
    public ISoundManager Sound { get; set; }

    // Public parameters
    public Transform wheel;
	
	// Private parameters
	private WheelView wheelController;
	float angle;
	
	/// <summary>
	/// Occurs when start
	/// </summary>
	protected void Start()
	{
		base.Start();

		angle = 19;
		
		wheelController = wheel.GetComponent<WheelView>();
	}
	
	/// <summary>
	/// Called at each frame
	/// </summary>
	protected void FixedUpdate()
	{
		if(wheelController.GetAngleTraveled() > angle + 45)
		{
			angle += 45;
			PlayAnimation();
            Sound.PlaySoundFX("wheelPick", false);
		}
	}
	
	/// <summary>
	/// Plays the rotation animation.
	/// </summary>
	private void PlayAnimation()
	{
		Sequence pickSequence = new Sequence(new SequenceParms().Loops(1, LoopType.Yoyo));
	    pickSequence.Append(HOTween.To(transform, 0.1f, new TweenParms().Prop("rotation", new Vector3(0, 0, -50)))); 
	    pickSequence.Append(HOTween.To(transform, 0.1f, new TweenParms().Prop("rotation", new Vector3(0, 0, 0))));
	    pickSequence.Play();
	}
}
