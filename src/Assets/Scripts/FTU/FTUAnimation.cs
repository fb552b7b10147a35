/*
 * Drives the tutorial's on-screen guidance: a hand sprite with a touch-feedback child animated by
 * looping HOTween sequences, an NGUI label restyled by TypeText, a distance label and a speech
 * bubble that pops in. Start must run before the other methods, because it caches the children
 * they use by index. AnimationSwipe, PlayAnimShortTap and PlayAnimationLongTap each rebuild the
 * shared sequence fields. StartSequence, KillSquence and DisableAnimation then act on whichever
 * sequences were built last. The label and bubble methods work independently of the hand
 * animations.
 */
using UnityEngine;
using Holoville.HOTween;

public class FTUAnimation : MonoBehaviour {

	private const string NAME_RECTANGLE = "rect";
	private const string NAME_LINE = "Ligne-01";
	private const int INDEX_LINE = 0;
	private const int INDEX_RECTANGLE = 1;

	public Transform hand;
	public Transform mouse;
	public Camera camAnimation;
	public Camera camHUD;
	public Transform gauge;
	public Transform contenerPositionHand;
	public Transform contenerPositionMouse;
	private Transform feedBackTouch;
	public UILabel indicator;
	public UILabel distance;
	public Transform Bubble;

	/// <summary>
	/// Children of contenerPositionHand in hierarchy order. AnimationSwipe reads indices 0 and 1,
	/// so the container needs at least two children.
	/// </summary>
	private Transform[] targetAnim;
	private Sequence sequenceOne;
	private Sequence sequenceTwo;
	private Sequence sequenceThree;
	private Sequence sequenceFour;
	private Sequence sequenceYeah;
	/// <summary>
	/// Captured once in Start so that UpdateLabelText can restore the normal size after RewardText
	/// has tripled it.
	/// </summary>
	private int sizeFontInit;
	private Color BLUECOLOR = new Color32 (90, 202, 210, 255);
	private Color ORANGECOLOR = new Color32 (238, 113, 2, 255);
	private Transform line;
	private Transform rect;
	private Transform leftClick;
	private Transform popClick;


	/// <summary>
	/// All lookups are by child index, so the hierarchy order matters: the feedback sprite is hand
	/// child 0, the indicator's line is child 0 and its rectangle child 1, and the mouse has two
	/// children.
	/// </summary>
	void Start () {
		//Init Animation for mouse and hand
		targetAnim = new Transform[contenerPositionHand.childCount];
		for (int i=0; i<targetAnim.Length; i++) {
			targetAnim[i] = contenerPositionHand.GetChild(i);
		}
		//Feedback Touch
		feedBackTouch = hand.GetChild(0);
		//size of font for the indicator but also the bubble not here but in FTUController
		sizeFontInit =  indicator.fontSize;
		line = indicator.transform.GetChild(INDEX_LINE);
		rect = indicator.transform.GetChild(INDEX_RECTANGLE);

		leftClick = mouse.GetChild (0);
		popClick = mouse.GetChild (1);

	}

	public void ShowSwipeIndicator(){
		hand.gameObject.SetActive (true);
		contenerPositionHand.gameObject.SetActive (true);
	}

	//manage the indicator
	public void HideIndicator(bool display){
		// The flag is inverted: true hides the label and its line, false shows them. The rectangle
		// is left as it is.
		indicator.enabled = !display;
		line.gameObject.SetActive (!display);

	}


	//Update the text of the first indicator
	public void UpdateText(string message, TypeText currentTypeText){
		indicator.text = message;
		UpdateLabelText(currentTypeText);
	}
	
	/// <summary>
	/// Kills any running reward pulse first, so that a new style does not fight a scale tween still
	/// in progress. The rotation checks read the quaternion z component, not degrees. A nonzero
	/// value means RewardText has tilted the label by 5 degrees, and rotating by -5 undoes that
	/// tilt. The z == 0 guard in the reward branch stops repeated reward texts from tilting the
	/// label further.
	/// </summary>
	private void UpdateLabelText(TypeText currentTypeText){
		if (sequenceYeah != null) {
			sequenceYeah.Kill ();
		}
		if (currentTypeText == TypeText.IndicatorText ) {
			indicator.fontSize = sizeFontInit;
			indicator.effectStyle = UILabel.Effect.Shadow;
			line.gameObject.SetActive (true);
			rect.gameObject.SetActive (false);
			indicator.color = Color.white;
			if(indicator.transform.rotation.z!=0){
				indicator.transform.Rotate(new Vector3 (0, 0, -5));
			}

		}else if(currentTypeText == TypeText.AlertText){ 
			indicator.effectStyle = UILabel.Effect.None;
			indicator.fontSize = sizeFontInit;
			if(indicator.transform.rotation.z!=0){
				indicator.transform.Rotate(new Vector3 (0, 0, -5));
			}
			indicator.transform.GetChild(0).gameObject.SetActive(true);
			line.gameObject.SetActive (false);
			rect.gameObject.SetActive (true);
			indicator.color = ORANGECOLOR;
		}else if(currentTypeText == TypeText.RewardText){
			indicator.effectStyle = UILabel.Effect.None;
			indicator.color = Color.white;
			// With an initial size of 20, for example, the reward text is drawn at 60.
			indicator.fontSize = sizeFontInit*3;
			line.gameObject.SetActive (false);
			rect.gameObject.SetActive (false);
			if(indicator.transform.rotation.z==0){
				indicator.transform.Rotate(new Vector3 (0, 0, 5));
			}
			// Runs once: the label grows to 1.2 in 0.1 s and shrinks back to 1 in 0.1 s, 0.2 s in
			// total.
			sequenceYeah = new Sequence (new SequenceParms ().Loops (1));
			sequenceYeah.Append (HOTween.To (indicator.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1f)).Ease(EaseType.Linear)));
			sequenceYeah.Append (HOTween.To (indicator.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.Linear)));
			sequenceYeah.Play();
		}else{
			line.gameObject.SetActive (false);
			rect.gameObject.SetActive (false);
		}
	}

	//Update the text of the second indicator
	public void UpdateDistance(string distanceText){
		distance.text = distanceText;
	}

	public void HideDistance(){
		distance.enabled = false;
	}



	//Bubble text
	public void UpdateBubble(string message){
		// The pop animation runs only when the bubble was hidden, so repeated text updates on a
		// visible bubble do not restart it.
		if (!Bubble.gameObject.activeSelf) {
			Bubble.gameObject.SetActive (true);
			animationBubble();
			
		}
		Bubble.GetChild(0).GetComponent<UILabel> ().text = message;
	}

	public void ShowBubble(){
		Bubble.gameObject.SetActive (true);
		animationBubble();

	}

	/// <summary>
	/// The sequence is not stored in a field, so KillSquence and DisableAnimation never reach it.
	/// It simply runs its 0.2 s once.
	/// </summary>
	private void animationBubble(){
		Sequence TweenBubble = new Sequence (new SequenceParms ().Loops (1));
		TweenBubble.Append (HOTween.To (Bubble, 0.1f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1f)).Ease(EaseType.Linear)));
		TweenBubble.Append (HOTween.To (Bubble, 0.1f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.Linear)));
		TweenBubble.Play();

	}
	public void DisplayBubble(bool display){
		Bubble.gameObject.SetActive (display);
	}

	//Indicator
	public void DestroyTextIndicator(){
		// After this call, methods that touch indicator, line or rect must not be used, since the
		// label object is gone.
		Destroy (indicator.gameObject);
	}



	//#################################### TWEEN ASSETS ###################################
	public void DisableAnimation(bool disable){
		// Pausing freezes the sequences and fades the hand to alpha 0 over 0.3 s. Re-enabling
		// calls Restart, so the animation starts again from the beginning rather than resuming
		// where it stopped.
		if (disable) {
			//stop tween sequence of sprite indicator
			if (sequenceOne != null) {
				sequenceOne.Pause();
			}
			if (sequenceTwo != null) {
				sequenceTwo.Pause();
			}
			if (sequenceThree != null) {
				sequenceThree.Pause();
			}
			if (sequenceFour != null) {
				sequenceFour.Pause();
			}
			HOTween.To (hand.renderer.material, 0.3f, new TweenParms().Prop("color", new Color (1.0f,1.0f,1.0f,0.0f)));
			feedBackTouch.gameObject.SetActive (false);
		}else{
			
			feedBackTouch.gameObject.SetActive (true);
			HOTween.To (hand.renderer.material, 0.3f, new TweenParms().Prop("color", new Color (1.0f,1.0f,1.0f,1.0f)));

			//Restart the squence when the game is continued or restarted
			if (sequenceOne != null) {
				sequenceOne.Restart();
			}
			if (sequenceTwo != null) {
				sequenceTwo.Restart();
			}
			if (sequenceThree != null) {
				sequenceThree.Restart();
			}
			if (sequenceFour != null) {
				sequenceFour.Restart();
			}

		}

	}

	/// <summary>
	/// Plays only the sequences that have been created. Unbuilt ones are null and are skipped.
	/// </summary>
	private void StartSequence()
	{
		if (sequenceOne != null) {
			sequenceOne.Play ();
		}
		if (sequenceTwo != null) {
			sequenceTwo.Play ();
		}
		if (sequenceThree != null) {
			sequenceThree.Play();
		}
		if (sequenceFour != null) {
			sequenceFour.Play();
		}
	}
	
	/// <summary>
	/// The fields keep their references after Kill. A later builder call replaces them.
	/// </summary>
	private void KillSquence()
	{
		if (sequenceOne != null) {
			sequenceOne.Kill ();
		}
		if (sequenceTwo != null) {
			sequenceTwo.Kill ();
		}
		if (sequenceThree != null) {
			sequenceThree.Kill ();
		}
		if (sequenceFour != null) {
			sequenceFour.Kill ();
		}
	}

	/// <summary>
	/// Both hand sequences last 0.6 s plus a 0.5 s pause, a 1.1 s period. The horizontal move to
	/// target 1 and the vertical dip to target 0 and back up to target 1 therefore stay in step and
	/// trace an arc on each loop. The container trail fades from 0 to 0.8 alpha over the same 0.6 s
	/// plus 0.5 s, so it stays in sync too. Loops(-1) repeats them without end.
	/// </summary>
	public void AnimationSwipe()
	{
		sequenceOne = new Sequence (new SequenceParms ().Loops (-1));
		sequenceOne.Append (HOTween.To (hand, 0.6f, new TweenParms().Prop("position", new PlugVector3X (targetAnim[1].position.x)).Ease(EaseType.Linear)));
		sequenceOne.AppendInterval (0.5f);

		sequenceTwo = new Sequence (new SequenceParms ().Loops (-1));
		sequenceTwo.Append (HOTween.To (hand, 0.3f, new TweenParms().Prop("position", new PlugVector3Y (targetAnim[0].position.y)).Ease(EaseType.Linear)));
		sequenceTwo.Append (HOTween.To (hand, 0.3f, new TweenParms().Prop("position", new PlugVector3Y (targetAnim[1].position.y)).Ease (EaseType.EaseInCirc)));
		sequenceTwo.AppendInterval (0.5f);

		sequenceThree = new Sequence (new SequenceParms ().Loops (-1));
		sequenceThree.Append (HOTween.To (contenerPositionHand.renderer.material, 0.001f, new TweenParms().Prop("color", new Color (1.0f,1.0f,1.0f,0.0f))));
		sequenceThree.Append (HOTween.To (contenerPositionHand.renderer.material, 0.599f, new TweenParms().Prop("color", new Color (1.0f,1.0f,1.0f,0.8f))));
		sequenceThree.AppendInterval (0.5f);

		StartSequence ();
	}

	/// <summary>
	/// The container is destroyed, so ShowSwipeIndicator and AnimationSwipe cannot be used
	/// afterwards. Unity defers the destruction to the end of the frame, so killing the sequence
	/// that tweens its material right after is still in time.
	/// </summary>
	public void StopAnimationSwipe(){
		Destroy (contenerPositionHand.gameObject);
		KillSquence ();
	}


	#region non usable
	public void PlayAnimShortTap()
	{
		// Places the hand at 75% of the camera rect's width and 10% of its height. The feedback
		// sprite is offset up and to the left by the hand bounds divided by 2.3, and 1 unit
		// further along z.
		Rect cameraRect = CameraUtils.GetCameraRect(camAnimation);
		hand.position = new Vector3(cameraRect.x + cameraRect.width *0.75f, cameraRect.y + cameraRect.height * 0.1f, hand.position.z);
		feedBackTouch.position = new Vector3(hand.position.x - hand.renderer.bounds.size.x/2.3f,hand.position.y + hand.renderer.bounds.size.y/2.3f, hand.position.z + 1);

		feedBackTouch.gameObject.SetActive(true);

		sequenceOne = new Sequence(new SequenceParms().Loops(-1));
		// PlugVector3Y takes hand.position.y as it is when the sequence is built. Each press
		// therefore moves the hand 0.5 down and the release returns it to that same height.
		sequenceOne.Append (HOTween.To(hand, 0.6f, new TweenParms().Prop("localScale", new Vector3(0.9f,0.9f,1)).Prop("position", new PlugVector3Y(hand.position.y - 0.5f)).Ease(EaseType.Linear)));
		sequenceOne.Append (HOTween.To(hand, 0.4f, new TweenParms().Prop("localScale", new Vector3(1f,1f,1)).Prop("position",  new PlugVector3Y(hand.position.y)).Ease(EaseType.Linear)));

		feedBackTouch.renderer.material.color = new Color(1, 1, 1, 0);

		// Each of the three sequences lasts 1.0 s per loop (0.6 + 0.4; 0.4 + 0.299 + 0.001 + 0.3),
		// so the ripple flashes and grows exactly while the hand is pressed down.
		sequenceTwo = new Sequence(new SequenceParms().Loops(-1));
		sequenceTwo.AppendInterval(0.4f);
		sequenceTwo.Append ( HOTween.To(feedBackTouch.renderer.material, 0.299f, new TweenParms().Prop("color", new Color(1, 1, 1, 1))));
		sequenceTwo.Append ( HOTween.To(feedBackTouch.renderer.material, 0.001f, new TweenParms().Prop("color", new Color(1, 1, 1, 0))));
		sequenceTwo.AppendInterval(0.3f);

		feedBackTouch.localScale = new Vector3(0.1f,0.1f,1);

		sequenceThree =new Sequence(new SequenceParms().Loops(-1));
		sequenceThree.AppendInterval(0.4f);
		sequenceThree.Append ( HOTween.To(feedBackTouch, 0.299f, new TweenParms().Prop("localScale", new Vector3(0.8f,0.8f,1))));
		sequenceThree.Append ( HOTween.To(feedBackTouch, 0.001f, new TweenParms().Prop("localScale", new Vector3(0.1f,0.1f,1))));
		sequenceThree.AppendInterval(0.3f);

		StartSequence();
	}

	public void StopAnimation()
	{
		hand.gameObject.SetActive(false);
		KillSquence();
	}
	/// <summary>
	/// Every sequence here lasts 3.9 s per loop: 0.4 + 3.0 + 0.5 for the hand, and 0.4 + 0.25 + 2.8
	/// + 0.25 + 0.2 for the feedback fade and scale. The ripple therefore stays visible for the
	/// whole hold.
	/// </summary>
	public void PlayAnimationLongTap()
	{
		if (!hand.gameObject.activeSelf) {
			hand.gameObject.SetActive (true);
		}
		sequenceOne = new Sequence(new SequenceParms().Loops(-1));
		sequenceOne.Append (HOTween.To(hand, 0.4f, new TweenParms().Prop("localScale", new Vector3(0.9f,0.9f,1)).Prop("position", new PlugVector3Y(hand.position.y - 0.05f))));
		sequenceOne.AppendInterval (3.0f);
		sequenceOne.Append (HOTween.To(hand, 0.5f, new TweenParms().Prop("localScale", new Vector3(1f,1f,1)).Prop("position",  new PlugVector3Y(hand.position.y))));

		feedBackTouch.renderer.material.color = new Color(1, 1, 1, 0f);

		sequenceTwo = new Sequence(new SequenceParms().Loops(-1));
		sequenceTwo.AppendInterval(0.4f);
		sequenceTwo.Append ( HOTween.To(feedBackTouch.renderer.material, 0.25f, new TweenParms().Prop("color", new Color(1, 1, 1, 1))));
		sequenceTwo.AppendInterval (2.8f);
		sequenceTwo.Append ( HOTween.To(feedBackTouch.renderer.material, 0.25f, new TweenParms().Prop("color", new Color(1, 1, 1, 0))));
		sequenceTwo.AppendInterval(0.2f);

		feedBackTouch.localScale = new Vector3(0.1f,0.1f,1);

		sequenceThree =new Sequence(new SequenceParms().Loops(-1));
		sequenceThree.AppendInterval(0.4f);
		sequenceThree.Append ( HOTween.To(feedBackTouch, 0.25f, new TweenParms().Prop("localScale", new Vector3(1f,1f,1))));
		sequenceThree.AppendInterval (2.8f);
		sequenceThree.Append ( HOTween.To(feedBackTouch, 0.25f, new TweenParms().Prop("localScale", new Vector3(0.1f,0.1f,0.1f))));
		sequenceThree.AppendInterval(0.2f);

		StartSequence();
	}
	/// <summary>
	/// Moves the clock and its first two children onto the hand's layer. The two sequences are
	/// locals that hide the fields of the same name, so KillSquence and DisableAnimation never stop
	/// them. They loop without end in yoyo fashion, with 0.02 s per step.
	/// </summary>
	public void animationAlarm(GameObject clock){
		//Layer
		clock.layer = hand.gameObject.layer;
		Transform hourHand = clock.transform.GetChild (0);
		Transform MinutHand = clock.transform.GetChild (1);
		hourHand.gameObject.layer = clock.gameObject.layer;
		MinutHand.gameObject.layer = clock.gameObject.layer;
		Sequence sequenceOne = new Sequence (new SequenceParms ().Loops (-1, LoopType.Yoyo));
		sequenceOne.Append (HOTween.To (hourHand.transform, 0.02f, new TweenParms ().Prop ("rotation", new Vector3 (0, 0, 2.5f))));
		sequenceOne.Append (HOTween.To (hourHand.transform, 0.02f, new TweenParms ().Prop ("rotation", new Vector3 (0, 0, 2.5f))));
		sequenceOne.Play ();
		Sequence sequenceTwo = new Sequence (new SequenceParms ().Loops (-1, LoopType.Yoyo));
		sequenceTwo.Append (HOTween.To (MinutHand.transform, 0.02f, new TweenParms ().Prop ("rotation", new Vector3 (0, 0, 1.5f))));
		sequenceTwo.Append (HOTween.To (MinutHand.transform, 0.02f, new TweenParms ().Prop ("rotation", new Vector3 (0, 0, 1.5f))));
		sequenceTwo.Play ();
	}
	#endregion
}
