/*
 * Holds a value between 0 and maximum that refills over time and that callers spend by percentage.
 * Update lowers the disable timer and, while the gauge is enabled and regenerating, adds whole
 * ticks at TicksPerSecond. Disable(duration) blocks both regeneration and TryConsume until the
 * timer runs out.
 */
using UnityEngine;

public class GaugeController : MonoBehaviour, IGauge
{

	public float maximum = 1000f;

	private float current;
	private float timer;

	private float disableDuration;

	// Use this for initialization
	void Start ()
	{
		IsRegenerating = true;
		Refill ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (disableDuration > 0f) {
			disableDuration = Mathf.Max (disableDuration - Time.deltaTime, 0f);
		}
		
		if (IsEnabled && IsRegenerating && current < maximum && TicksPerSecond > 0f) {
			timer += Time.deltaTime;
			float interval = 1f / TicksPerSecond;
			// With TicksPerSecond 4, the interval is 0.25. A timer of 0.6 gives amount 2, leaves
			// 0.1 in the timer and adds 2, so leftover time carries over to the next frame.
			if (timer > interval) {
				int amount = (int)(timer / interval);
				timer -= interval * amount;
				current += amount;
			}
			if (current > maximum) {
				current = maximum;
			}
		}
	}

	#region IGauge implementation

	public void Refill ()
	{
		current = maximum;
	}

	public void Refill (int value)
	{
		current = value;
	}

	public bool IsLowerToXPercent (float percent)
	{
		return Percentage * 100 <= percent;
	}
	
	public void Delta (float percentage)
	{
		current += maximum * percentage;
		
		if (current < 0f) {
			current = 0f;
		}
		if (current > maximum) {
			current = maximum;
		}
	}

	/// <summary>
	/// The check is strict: if the gauge holds exactly the requested amount, nothing is consumed
	/// and the method returns false.
	/// </summary>
	public bool TryConsume (float percentage)
	{
		float fill = maximum * percentage;

		if (IsEnabled && current > fill) {
			current -= maximum * percentage;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Spends the current fill, capped at maxScale. For example, with maxScale 0.5 and a fill of
	/// 0.8, half of maximum is removed and 0.5 is returned. Below minScale, nothing is spent and 0
	/// is returned.
	/// </summary>
	public float ScaledConsume (float minScale, float maxScale)
	{
		float fillingPercentage = Percentage;
		
		if (fillingPercentage > maxScale) {
			fillingPercentage = maxScale;
		}
		if (fillingPercentage < minScale) {
			return 0f;
		}
		
		current -= fillingPercentage * maximum;
		return fillingPercentage;
	}

	public void Disable (float duration)
	{
		disableDuration = duration;
	}

	public float TicksPerSecond {
		get;
		set;
	}
	
	public bool IsRegenerating {
		get;
		set;
	}

	public Vector3 Thumb {
		get;
		set;
	}
	
	public bool IsEnabled {
		get {
			return !(disableDuration > 0f);
		}
	}
	
	public float Percentage {
		get {
			return current / maximum;
		}
	}
	#endregion
}
