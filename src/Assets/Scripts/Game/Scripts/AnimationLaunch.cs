/*
 * Shows an idle hint once waitingTime seconds pass: it reveals a hand and a swipe marker, then
 * loops HOTween sequences that slide the hand along X, bob it on Y and fade the marker in.
 * FixedUpdate adds up elapsed time and starts the animation once. When the injected game
 * controller reports GameState.GAME, it kills the sequences and destroys this object. Start must
 * run first so targetAnim holds the marker's children.
 */
using UnityEngine;
using Holoville.HOTween;

public class AnimationLaunch : EngineBehaviour {

	#region SerializeField
	public Transform hand;
	public Transform mouse;
	public Transform contenerPositionHand;
	public Transform contenerPositionMouse;
	public int waitingTime = 10;
	#endregion
	/// <summary>
	/// Summed from Time.deltaTime each FixedUpdate and never reset.
	/// </summary>
	private float deltaTime;
	/// <summary>
	/// AnimationSwipe reads indices 0 and 1, so contenerPositionHand needs at least two children.
	/// </summary>
	private Transform[] targetAnim;
	private Sequence sequenceOne;
	private Sequence sequenceTwo;
	private Sequence sequenceThree;
	private Sequence sequenceFour;

	private Transform leftClick;
	private Transform popClick;
	private bool isRunningAnimation;
		
	#region standart callbacks
	protected override void Start () {
		base.Start ();
		leftClick = mouse.GetChild (0);
		popClick = mouse.GetChild (1);
		targetAnim = new Transform[contenerPositionHand.childCount];
		for (int i=0; i<targetAnim.Length; i++) {
			targetAnim[i] = contenerPositionHand.GetChild(i);
		}

	}
	
	void FixedUpdate () {
		deltaTime += Time.deltaTime;
		// With waitingTime 10, the hint starts on the first step after 10 seconds; the flag stops
		// AnimationSwipe from being rebuilt every later step.
		if(deltaTime > waitingTime){
			if(!isRunningAnimation){
			ShowSwipeIndicator();
			AnimationSwipe ();
			}
			isRunningAnimation = true;
		}
		if(Game.State == GameState.GAME){
			// The three sequences are created together, so one null check covers them all.
			if(sequenceOne != null){
				sequenceOne.Kill ();
				sequenceTwo.Kill ();
				sequenceThree.Kill ();
			}
			Destroy (gameObject);
		}
	
	}
	#endregion

	[Inject]
	public IGameController Game
	{
		get;
		set;
	}

	#region methode
	private void ShowSwipeIndicator(){
		hand.gameObject.SetActive (true);
		contenerPositionHand.gameObject.SetActive (true);
	}

	#endregion

	#region TWEEN ASSETS
	public void AnimationSwipe()
	{
		// Loops(-1) repeats until Kill.
		sequenceOne = new Sequence (new SequenceParms ().Loops (-1));
		
		sequenceOne.Append (HOTween.To (hand, 0.6f, new TweenParms().Prop("position", new PlugVector3X (targetAnim[1].position.x)).Ease(EaseType.Linear)));
		sequenceOne.AppendInterval (0.5f);
		
		sequenceTwo = new Sequence (new SequenceParms ().Loops (-1));
		// Both Y tweens total 0.6 seconds, like the X tween, and each sequence ends with a 0.5
		// second interval, so the loops stay in step.
		sequenceTwo.Append (HOTween.To (hand, 0.3f, new TweenParms().Prop("position", new PlugVector3Y (targetAnim[0].position.y)).Ease(EaseType.Linear)));
		sequenceTwo.Append (HOTween.To (hand, 0.3f, new TweenParms().Prop("position", new PlugVector3Y (targetAnim[1].position.y)).Ease (EaseType.EaseInCirc)));
		sequenceTwo.AppendInterval (0.5f);
		
		//swipe texture
		sequenceThree = new Sequence (new SequenceParms ().Loops (-1));
		// Snaps the marker to transparent, then fades it to 0.8 alpha over the rest of the 0.6
		// seconds.
		sequenceThree.Append (HOTween.To (contenerPositionHand.renderer.material, 0.001f, new TweenParms().Prop("color", new Color (1.0f,1.0f,1.0f,0.0f))));
		sequenceThree.Append (HOTween.To (contenerPositionHand.renderer.material, 0.599f, new TweenParms().Prop("color", new Color (1.0f,1.0f,1.0f,0.8f))));
		sequenceThree.AppendInterval (0.5f);

		sequenceOne.Play();
		sequenceTwo.Play();
		sequenceThree.Play();
		if (sequenceFour != null) {
			sequenceFour.Play();
		}
	}




	
	#endregion


}
