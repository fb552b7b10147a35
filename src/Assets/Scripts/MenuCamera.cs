/*
 * Moves the main camera sideways from swipe input, with momentum and elastic edges. Each Update
 * scales the swipe delta and moves the camera by it while swiping. After release, the last delta
 * keeps moving it and shrinks by smoothValue each frame, while the camera stays strictly between
 * left and right. At or past a bound, momentum is dropped, overshoot is capped at margin, and when
 * not touching the camera eases back to the bound.
 */
using UnityEngine;

public class MenuCamera : EngineBehaviour {

	/******************
	 * PUBLIC FIELDS  *
	 * ***************/
	
	public int left;  //Limite de la caméra (à gauche)
	public int right;  // Limite de la caméra (à droite)
	public int margin; //La limite de la caméra lorsqu'on dépasse
	public int elasticity;
	public float smoothValue = 0.98f;
	
	
	/******************
	 * CHARACTERISTIC *
	 * ***************/
		
	[Inject] // Récuperation du contrôle gestion de la caméra
	public IInputController inputController { 
		get; 
		set; 
	}
	/*******************
	 * PRIVATE FIELDS  *
	 * ****************/
	
	private const float EPSILON = 0.001f;
	private const float LOST_TOUCH_INTERVAL = 0.05f;
	private const float SWIPE_SCALING = -50.0f;
	private float lastTouchTime;
	private Vector2 deltaSwipe;
	private Vector2 lastDeltaSwipe;
	private Transform cameraTransform;
	
	/******************
	 * PRIVATE METHOD *
	 * ****************/
	protected override void Start() {
		// Injection runs here so inputController is set before Update reads it.
		base.Start();
		cameraTransform = Camera.main.transform;
		
	}
	private void Update() {
		deltaSwipe = inputController.GetDeltaSwipe (SWIPE_SCALING);
		if(inputController.IsSwiping) {
			// Moves only once lastTouchTime has reached the interval, or when the raw delta is
			// near zero; lastTouchTime only grows while not swiping.
			if(lastTouchTime >= LOST_TOUCH_INTERVAL || (Mathf.Abs(inputController.DeltaSwipe.x) < EPSILON && Mathf.Abs(inputController.DeltaSwipe.y) < EPSILON)) { 
				lastDeltaSwipe = deltaSwipe;
				
				cameraTransform.position = new Vector3 (cameraTransform.position.x + deltaSwipe.x, cameraTransform.position.y, cameraTransform.position.z);
				
				
			}
		} else {
			lastTouchTime += Time.deltaTime;
		
			if(Mathf.Abs(lastDeltaSwipe.x) > EPSILON || Mathf.Abs(lastDeltaSwipe.y) > EPSILON) {
				if(cameraTransform.position.x > left){
					if(cameraTransform.position.x < right){
				cameraTransform.position = new Vector3 (cameraTransform.position.x + lastDeltaSwipe.x, cameraTransform.position.y, cameraTransform.position.z);
				lastDeltaSwipe *= smoothValue;
					}
				}
			}
		}
		float positionx = cameraTransform.position.x;
		if ( positionx <= left)
		{
			lastDeltaSwipe = Vector2.zero;
			if (positionx < left - margin)
			{
				// Example: left 0, margin 2, position -3 is capped to -2; with elasticity 4 and a
				// 0.02 s frame, MoveTowards then gives -1.92.
				positionx = left - margin;
			}
			if (!inputController.IsTouching)
			{
				positionx = Mathf.MoveTowards(positionx, left, Time.deltaTime * elasticity);
			}
		}
		else if ( positionx >= right)
		{
			lastDeltaSwipe = Vector2.zero;
			if ( positionx > right + margin)
			{
				positionx = right + margin;
			}
			if (!inputController.IsTouching)
			{
				positionx = Mathf.MoveTowards(positionx, right, Time.deltaTime * elasticity);
			}
		}
		cameraTransform.position = new Vector3 ( positionx, cameraTransform.position.y, cameraTransform.position.z);
	}
}
