/*
 * Flies a bonus sprite along an arc from a start point to an end point, then fades it out while
 * pulsing a gauge, and destroys its own object when the fade completes. The bonus is the first
 * child of this object. Start launches the flight at once, so SetPositions should be called before
 * Start and setGauge before the flight ends.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;


public class AnimationBonus : MonoBehaviour 
{
	private const float TIMER_DURATION = 0.8f;
	private Vector2 position;
	private Vector3 endPosition;

	private Transform bonus;
	private Transform gauge;

	private float currentTimer;

	void Start () 
	{
		bonus = this.transform.GetChild(0);
		StartCoroutine(MoveBonus());
	}
	
	/// void SetPositions(Vector2 pos, Vector3 endpos)
	/// 
	/// Set positions values
	///
	/// @since 		0.1
	public void SetPositions(Vector2 pos, Vector3 endpos)
	{
		position = pos;
		endPosition = endpos;
	}
	
	/// void setGauge(Transform gauge)
	/// 
	/// Set gauge element
	///
	/// @since 		0.1
	public void setGauge(Transform gauge)
	{
		this.gauge = gauge;
	}
	
	/// IEnumerator MoveBonus()
	/// 
	/// Coroutine, move bonus into world
	///
	/// @since 		0.1
	private IEnumerator MoveBonus()
	{
		// Runs while the child is still more than 0.001 to the right of the end point, so flight
		// is toward smaller x; a child already at or left of the end skips straight to the fade.
		while(bonus.position.x - endPosition.x > 0.001f)
		{
			currentTimer += Time.deltaTime;
			
			// Clamping holds the lerp factor at 1, which puts the bonus exactly on the end point
			// and ends the loop.
			if(currentTimer > TIMER_DURATION)
			{
				currentTimer = TIMER_DURATION;
			}
			
			float distance = currentTimer / TIMER_DURATION;
			
			bonus.position = Vector3.Lerp(position, endPosition, distance);
			// Adds a vertical hop of sin(pi * t) / 4, peaking at 0.25 units at t = 0.5 (0.4 s in)
			// and returning to 0 at both ends.
			bonus.position += new Vector3(0, Mathf.Sin(distance * Mathf.PI) / 4, 0);
			
			yield return new WaitForFixedUpdate();
		}
		
		PlayAnimation();
	}
	
	/// void PlayAnimation()
	/// 
	/// Play animation of bonus
	///
	/// @since 		0.1
	private void PlayAnimation()
	{
		// Fades the sprite to transparent over 0.3 s; OnFinish then removes the whole object.
		Sequence animation = new Sequence(new SequenceParms().Loops(1).OnComplete(OnFinish));
		animation.Append(HOTween.To(bonus.GetComponent<UI2DSprite>(), 0.3f, new TweenParms().Prop("color", new Color(1, 1, 1, 0))));
		animation.Play();
		
		Sequence gaugeAnimation = new Sequence(new SequenceParms().Loops(1));
		// Widens the gauge for 0.05 s and restores unit scale in another 0.05 s, a short bump
		// alongside the fade.
		gaugeAnimation.Append(HOTween.To(gauge.transform, 0.05f,new TweenParms().Prop("localScale", new Vector3(1.1f, 1.02f, 1f)).Ease(EaseType.Linear)));
		gaugeAnimation.Append(HOTween.To(gauge.transform, 0.05f,new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.Linear)));
		gaugeAnimation.Play();
	}
	
	/// void OnFinish()
	/// 
	/// Callback to destroy bonus on finish
	///
	/// @since 		0.1
	private void OnFinish()
	{
		Destroy(this.gameObject);
	}
}
