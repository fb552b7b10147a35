/*
 * Moves a curtain sprite's alpha toward 1 for FadeIn or 0 for FadeOut each frame. Once the target
 * is reached it raises the matching finished event a single time. Start begins with a fade out.
 */
using UnityEngine;

public class TransitionController : MonoBehaviour, ITransition
{
	public float duration = 0.5f;

	public event EventHandler OnFadeInFinished;
	public event EventHandler OnFadeOutFinished;

	private UIWidget curtain;
	private bool isFading;
	private float targetAlpha;

	void Awake()
	{
		curtain = GetComponent<UISprite>();
	}

	void Start()
	{
		FadeOut();
	}

	public void FadeIn()
	{
		Fade(1f);
	}

	public void FadeOut()
	{
		Fade(0f);
	}

	private void Fade(float alpha)
	{
		targetAlpha = alpha;
		isFading = true;
	}

	void Update()
	{
		if (!isFading)
			return;

		// Unscaled time keeps the fade running while the game is paused. A full 0-to-1 fade takes
		// duration seconds, which is 0.5 s by default.
		curtain.alpha = Mathf.MoveTowards(curtain.alpha, targetAlpha, Time.unscaledDeltaTime / duration);
		if (curtain.alpha != targetAlpha)
			return;

		isFading = false;
		EventHandler finished = targetAlpha > 0f ? OnFadeInFinished : OnFadeOutFinished;
		if (finished != null)
			finished();
	}
}
