// Stand-in for NGUI's UITweener and TweenAlpha: played tweens move over the engine stand-in's frames.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float factor;
	float direction;

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
	}

	void Update()
	{
		if (direction == 0f) return;
		// Moves linearly on unscaled time, without NGUI's easing method, curve or ignoreTimeScale
		// setting.
		factor += direction * (duration > 0f ? Time.unscaledDeltaTime / duration : 1f);
		if (factor >= 1f || factor <= 0f)
		{
			factor = direction > 0f ? 1f : 0f;
			direction = 0f;
		}
		OnUpdate(factor);
	}

	protected abstract void OnUpdate(float factor);
}

[BlankArt]
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = from + (to - from) * factor;
	}
}
