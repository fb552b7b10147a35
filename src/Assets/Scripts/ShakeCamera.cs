/*
 * Shakes the main camera by tweening its z rotation with HOTween. Each method builds a sequence
 * and loops it in yoyo mode for the given count, then plays it at once. The sequence turns the
 * camera to the amplitude in half the time and back to zero in the other half. Ground, crash and
 * boost shakes read their own inspector fields, and the obstacle shake takes its count, time and
 * amplitude as arguments.
 */
using UnityEngine;
using Holoville.HOTween;

public class ShakeCamera : MonoBehaviour {
	

	public float timeShakeGround;
	public float amplitudeGround;
	public int nbShakeGround;
	
	public float timeShakeCrash;
	public float amplitudeCrash;
	public int nbShakeCrash;
	
	public float timeShakeBoost;
	public float amplitudeBoost;
	public int nbShakeBoost;

	public void playShakeGround()
	{
		Sequence seq = new Sequence( new SequenceParms().Loops(nbShakeGround, LoopType.Yoyo) );
		seq.Append( HOTween.To(Camera.main.transform, timeShakeGround/2, new TweenParms().Prop("rotation", new Vector3(0, 0, amplitudeGround)) ) );
		seq.Append( HOTween.To(Camera.main.transform, timeShakeGround/2, new TweenParms().Prop("rotation", new Vector3(0, 0, 0)) ) );
		seq.Play();
	}
	
	public void playShakeCrash()
	{
		Sequence seq = new Sequence( new SequenceParms().Loops(nbShakeCrash, LoopType.Yoyo) );
		seq.Append( HOTween.To(Camera.main.transform, timeShakeCrash/2, new TweenParms().Prop("rotation", new Vector3(0, 0, amplitudeCrash)) ) );
		seq.Append( HOTween.To(Camera.main.transform, timeShakeCrash/2, new TweenParms().Prop("rotation", new Vector3(0, 0, 0)) ) );
		seq.Play();
	}
	
	public void playShakeBoost()
	{
		Sequence seq = new Sequence( new SequenceParms().Loops(nbShakeBoost, LoopType.Yoyo) );
		seq.Append( HOTween.To(Camera.main.transform, timeShakeBoost/2, new TweenParms().Prop("rotation", new Vector3(0, 0, amplitudeBoost)) ) );
		seq.Append( HOTween.To(Camera.main.transform, timeShakeBoost/2, new TweenParms().Prop("rotation", new Vector3(0, 0, 0)) ) );
		seq.Play();
	}
	
	/// <summary>
	/// time covers one full swing out and back; for example, time 0.2 spends 0.1 s reaching
	/// amplitude and 0.1 s returning to zero.
	/// </summary>
	public void playShakeObstacle(int nbr, float time, float amplitude)
	{
		Sequence seq = new Sequence( new SequenceParms().Loops(nbr, LoopType.Yoyo) );
		seq.Append( HOTween.To(Camera.main.transform, time/2, new TweenParms().Prop("rotation", new Vector3(0, 0, amplitude)) ) );
		seq.Append( HOTween.To(Camera.main.transform, time/2, new TweenParms().Prop("rotation", new Vector3(0, 0, 0)) ) );
		seq.Play();
	}
}
