/*
 * Starts a screen fade and an audio fade, raises two popup counters, then loads the game scene
 * once the fade-in finishes.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

public class LaunchGameCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public ITransition Transition { get; set; }

	[Inject]
	public ISoundManager Sound { get; set; }

	[Inject]
	public IPlayerData Data { get; set; }

	public override void Execute ()
	{
		Transition.FadeIn();
		Sound.FadeAudio(false, 1f);
		Data.LikeOrRatePopupCount++;
		Data.PushFbPopupCount++;

		Transition.OnFadeInFinished += OnFadeInFinished;
	}

	private void OnFadeInFinished ()
	{
		// Unsubscribes first, so a later fade-in cannot load the scene a second time.
		Transition.OnFadeInFinished -= OnFadeInFinished;
		Application.LoadLevel("GameScene");
	}
}
