/*
 * Shows a warning sprite while the movable is falling below a height threshold during play, and
 * hides it otherwise. FixedUpdate checks the conditions each physics step, scales the sprite by
 * how far below the threshold the position is, and plays a warning sound once per descent. The
 * isDisplay flag makes ShowAlert and HideAlert run only on transitions, so the vibrate sequence is
 * created once per showing and killed before fading out.
 */
using UnityEngine;
using Holoville.HOTween;

[RequireComponent(typeof(UISprite))]
public class AlertController : EngineBehaviour {

	public float seuilAlert;
	public float seuilPlaySoundAlert;

	private bool isDisplay;
	private bool soundHasBeenPlayed;

	private Sequence sequenceVibrate;

	private UISprite alert;

	[Inject]
	public IMovable Movable {
		get;
		set;
	}

	[Inject]
	public IGameController Game {
		get;
		set;
	}

	[Inject]
	public IGamePlayer Player {
		get;
		set;
	}

	[Inject]
	public IPlayerData Data {
		get;
		set;
	}

	[Inject]
	public ISoundManager Sound {
		get;
		set;
	}

	private void Start() {
		base.Start();
		alert = GetComponent<UISprite>();
		// Starts fully transparent so nothing is visible until ShowAlert fades it in.
		alert.color = new Color(1, 1, 1, 0);
	}

	private void FixedUpdate() {
		
		// Scale grows from 0 at the threshold downward; with seuilAlert 10, y 5 gives 0.5 and y 0
		// gives 1.
		float scale = (seuilAlert - Movable.Position.y) / seuilAlert;

		if (Movable.Velocity.y <= 0 && Movable.Position.y <= seuilAlert && Game.State == GameState.GAME
			&& Data.CurrentStateFTU != FTUState.StateNightmareAppears && !Player.IsTouchingGround() && !Player.HasBeenCaught) {

			transform.localScale = new Vector3(scale, scale, 1);

			if (Movable.Position.y <= seuilPlaySoundAlert && !soundHasBeenPlayed) {
				soundHasBeenPlayed = true;
				Sound.PlaySoundFX("warning", false);
			}

			if (!isDisplay) {
				isDisplay = true;
				ShowAlert();
			}

		} else {

			// Clearing the flag lets the sound play again on the next descent.
			if(soundHasBeenPlayed) {
				soundHasBeenPlayed = false;
			}

			if(isDisplay) {
				isDisplay = false;
				HideAlert();
			}
		}
	}

	private void ShowAlert() {
		
		HOTween.To(alert, 0.3f, new TweenParms().Prop("color", new Color(1, 1, 1, 1)));

		// Loops(-1) with Yoyo swings the rotation between 2 and 0 degrees endlessly, until
		// HideAlert kills it.
		sequenceVibrate = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
		sequenceVibrate.Append(HOTween.To(transform, 0.1f, new TweenParms().Prop("rotation", new Vector3(0, 0, 2))));
		sequenceVibrate.Append(HOTween.To(transform, 0.1f, new TweenParms().Prop("rotation", new Vector3(0, 0, 0))));
		sequenceVibrate.Play();
	}

	private void HideAlert() {

		sequenceVibrate.Kill();

		HOTween.To(alert, 0.3f, new TweenParms().Prop("color", new Color(1, 1, 1, 0)));

	}
}
