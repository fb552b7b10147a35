/*
 * Animates two reward halo children. Each halo swings back and forth in z rotation forever while
 * growing in from zero scale and shrinking back to nothing once. The first halo swings 1 s per
 * leg, the second half as fast. Start builds and plays all four sequences, and OnDestroy clears
 * them.
 */
using UnityEngine;
using Holoville.HOTween;

// =============================================================================
/// class AnimationReward
/// <summary>
/// This class animate rotation of reward halos.
/// </summary>
// =============================================================================
public class AnimationReward : MonoBehaviour
{
	#region PUBLIC_ATTRIBUTES
	#endregion
	
	#region PRIVATE_ATTRIBUTES
	private const string NAME_HALO_ONE = "Halo1";
	private const string NAME_HALO_TWO = "Halo2";
	
	private Transform halo;
	private Transform haloTwo;
	
	private Sequence rotateHalo;
	private Sequence scaleHalo;
	
	private Sequence rotateHalo2;
	private Sequence scaleHalo2;
	#endregion
	
	#region METHODS
	//--------------------------------------------------------------------------
	// UNITY METHODS
	//--------------------------------------------------------------------------
	/// void Start()
	/// 
	/// <summary>
	///   Start is called just before any of the Update methods is called 
	///   the first time.
	/// </summary>
	///
	/// @since 		0.1
	//--------------------------------------------------------------------------
	void Start()
	{
		
		// Both children must exist under these exact names, otherwise the field stays null and
		// setting its scale below throws.
		halo = this.transform.FindChild(NAME_HALO_ONE);
		haloTwo = this.transform.FindChild(NAME_HALO_TWO);
		
		// Zero scale keeps the halos invisible through the 0.3 s wait before the scale sequences
		// grow them.
		halo.localScale = Vector3.zero;
		haloTwo.localScale = Vector3.zero;
		
		// Loops(-1) repeats forever: each cycle tweens z to 180 degrees and back, 1 s per leg, so
		// one full swing takes 2 s.
		rotateHalo = new Sequence(new SequenceParms().Loops(-1));
		rotateHalo.Append(HOTween.To(halo.transform,  1f, new TweenParms().Prop("rotation", new Vector3(0f, 0f, 180f)).Ease(EaseType.Linear)));
		rotateHalo.Append(HOTween.To(halo.transform,  1f, new TweenParms().Prop("rotation", new Vector3(0f, 0f, 0f)).Ease(EaseType.Linear)));
		rotateHalo.Play();
		
		// Plays once: a 0.3 s wait, growth to full x and y scale in 0.5 s, then a 2 s shrink to
		// zero, 2.8 s in all.
		scaleHalo = new Sequence(new SequenceParms().Loops(1));
		scaleHalo.AppendInterval(0.3f);
		scaleHalo.Append(HOTween.To(halo.transform,  0.5f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 0f)).Ease(EaseType.Linear)));
		scaleHalo.Append(HOTween.To(halo.transform,  2f, new TweenParms().Prop("localScale", new Vector3(0f, 0f, 0f)).Ease(EaseType.Linear)));
		scaleHalo.Play();
		
		// Same swing as the first halo but 2 s per leg, giving a 4 s cycle.
		rotateHalo2 = new Sequence(new SequenceParms().Loops(-1));
		rotateHalo2.Append(HOTween.To(haloTwo.transform,  2f, new TweenParms().Prop("rotation", new Vector3(0f, 0f, 180f)).Ease(EaseType.Linear)));
		rotateHalo2.Append(HOTween.To(haloTwo.transform,  2f, new TweenParms().Prop("rotation", new Vector3(0f, 0f, 0f)).Ease(EaseType.Linear)));
		rotateHalo2.Play();
		
		// Same 2.8 s grow-and-shrink as the first halo, so both appear and vanish together.
		scaleHalo2 = new Sequence(new SequenceParms().Loops(1));
		scaleHalo2.AppendInterval(0.3f);
		scaleHalo2.Append(HOTween.To(haloTwo.transform,  0.5f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 0f)).Ease(EaseType.Linear)));
		scaleHalo2.Append(HOTween.To(haloTwo.transform,  2f, new TweenParms().Prop("localScale", new Vector3(0f, 0f, 0f)).Ease(EaseType.Linear)));
		scaleHalo2.Play();
	}
	
	/// void OnDestroy()
	/// 
	/// <summary>
	///    This function is called when the MonoBehaviour will be destroyed.
	/// </summary>
	///
	/// @since 		0.1
	//--------------------------------------------------------------------------
	void OnDestroy()
	{
		// The rotation sequences never end on their own, so this is where all four are emptied of
		// their tweens.
		rotateHalo.Clear();
		scaleHalo.Clear();
		
		rotateHalo2.Clear();
		scaleHalo2.Clear();
	}
	//--------------------------------------------------------------------------
	#endregion
}
