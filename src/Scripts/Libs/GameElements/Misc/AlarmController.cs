using System;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Plays the alarm animation and sound, then notifies when the ring is over.
/// </summary>
public class AlarmController : EngineBehaviour
{
	/// <summary>
	/// The duration.
	/// </summary>
	public float wakeUpDuration = 2;

	/// <summary>
	/// The ring duration.
	/// </summary>
	private float ringDuration;
	
	#region PROPERTIES

	/// <summary>
	/// The alarm event.
	/// </summary>
	public event EventHandler OnAlarmComplete;

	[Inject]
	public IPlayerData Data { get; set; }
	
	[Inject]
	public ISoundManager Sound { get; set; }

	#endregion PROPERTIES

	protected override void Start ()
	{
		base.Start ();
		PlayAnimation();
		PlaySound();

	}

	private void PlayAnimation()
	{
		// Assumes the parent holds both pendulums as its first two children. GetChild throws if it
		// has fewer.
		Transform pendulum1 = transform.parent.GetChild(0);
		Transform pendulum2 = transform.parent.GetChild(1);

		// Loops(-1) repeats forever. The swinging continues after the alarm completes.
		Sequence seq = new Sequence( new SequenceParms().Loops(-1, LoopType.Yoyo  ));
		seq.Append( HOTween.To(pendulum1.transform, 0.02f, new TweenParms().Prop("rotation", new Vector3(0, 0, 2.5f )) ) );
		seq.Append( HOTween.To(pendulum1.transform, 0.02f, new TweenParms().Prop("rotation", new Vector3(0, 0, 2.5f)) ) );
		seq.Play();

		Sequence seq2 = new Sequence( new SequenceParms().Loops(-1, LoopType.Yoyo  ));
		
		// -1.5f is not used because on animation of the pendulum2 there is an offset in the position.
		seq2.Append( HOTween.To(pendulum2.transform, 0.02f, new TweenParms().Prop("rotation", new Vector3(0, 0, 1.5f)) ) );
		seq2.Append( HOTween.To(pendulum2.transform, 0.02f, new TweenParms().Prop("rotation", new Vector3(0, 0, 1.5f )) ) );
		seq2.Play();
	}

	private void PlaySound()
	{
		Sound.PlaySoundFX("alarm", false);
	}


	/// <summary>
    /// UNITY MESSAGE: Unity Update.
    /// </summary>
	private void Update ()
	{
		// Accumulates real frame time, so the ring lasts wakeUpDuration seconds whatever the frame
		// rate.
		ringDuration += Time.deltaTime;

		if (ringDuration >= wakeUpDuration)
		{
			if (OnAlarmComplete != null)
			{
				OnAlarmComplete();
			}
			// Disabling stops Update, so the completion event fires only once.
			enabled = false;
		}
	}
}
