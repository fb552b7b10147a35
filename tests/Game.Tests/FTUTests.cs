/*
 * Drives the tutorial scene frame by frame and checks the states it passes through, the hint text,
 * the glide pause, the crash retry and the hand-over to the menu scenes. StartTutorial must run
 * first because it resets the static steps list that Frame appends to. Every input helper (Swipe,
 * Hold, Release, Tap) advances time only through Frame, so each state change is recorded. Reach
 * waits up to a frame budget for a state, and Stays checks that the state does not change; both
 * then assert.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class FTUTests
{
	const string Hud = "FTUScene/UI Root/Camera/HUDFTU/";
	const string Retry = "FTUScene/PopupContainer/PopupGameFTU(Clone)/Popup/SurviveButton";

	/// <summary>
	/// State history of the current tutorial run: its first entry is the state at start, and Frame
	/// appends a state only when it differs from the last entry, so a state held for many frames is
	/// recorded once.
	/// </summary>
	static List<FTUState> steps;

	static string Indicator { get { return Text (Hud + "Indicator"); } }

	static void StartGame (bool keepData = false)
	{
		Open (keepData);
		Play.Run ("click LoadingScene/ButtonGroup/PlayButton");
		// Three frames let the click take effect before StartTutorial checks the current scene.
		Play.Run ("frames 3");
	}

	static void StartTutorial ()
	{
		StartGame ();
		Assert.Equal ("FTUScene", Engine.CurrentScene);
		steps = new List<FTUState> { Player.CurrentStateFTU };
	}

	static void Frame ()
	{
		Engine.Frame ();
		// steps must already hold an entry, so this throws if StartTutorial has not run in this
		// test.
		if (steps.Last () != Player.CurrentStateFTU)
			steps.Add (Player.CurrentStateFTU);
	}

	static void Reach (FTUState state, int frames = 600)
	{
		// The loop stops as soon as the state is reached; if the budget runs out first, the assert
		// after it fails.
		for (int i = 0; i < frames && Player.CurrentStateFTU != state; i++)
			Frame ();
		Assert.Equal (state, Player.CurrentStateFTU);
	}

	static void Stays (int frames)
	{
		FTUState state = Player.CurrentStateFTU;
		for (int i = 0; i < frames; i++)
			Frame ();
		Assert.Equal (state, Player.CurrentStateFTU);
	}

	static void Swipe ()
	{
		// The dog's world position is turned into screen coordinates so the drag starts beside it
		// wherever the camera is.
		Vector3 dog = Camera.main.WorldToScreenPoint (Dog.transform.position);
		// x takes -60, 40, 140, 240 and 340, so there are five touches that move left to right
		// across the dog, one frame each, before the release.
		for (int x = -60; x <= 400; x += 100) {
			Engine.Touch (dog.x + x, dog.y);
			Frame ();
		}
		Release ();
	}

	static void Hold (int frames)
	{
		for (int i = 0; i < frames; i++) {
			// A fixed screen point, held again on every frame.
			Engine.Touch (900, 500);
			Frame ();
		}
	}

	static void Release ()
	{
		Engine.Release ();
		Frame ();
	}

	static void Tap ()
	{
		Hold (1);
		Release ();
	}

	static void Boosts ()
	{
		Reach (FTUState.StateIntroduction2);
		Swipe ();
		// Up to 1200 frames: it taps whenever the game is paused or one of the three boost states
		// asks for a tap, and otherwise only waits. Each Tap uses two frames (Hold(1) plus
		// Release).
		for (int i = 0; i < 1200 && Player.CurrentStateFTU != FTUState.GlideEnergy; i++) {
			if (Time.timeScale == 0 || Player.CurrentStateFTU == FTUState.StateFirstBoostFTU || Player.CurrentStateFTU == FTUState.StateTwoBoostFTU || Player.CurrentStateFTU == FTUState.StateThreeBoostFTU)
				Tap ();
			else
				Frame ();
		}
		Reach (FTUState.GlideEnergy);
	}

	[Fact]
	public void NewPlayerWalksThroughTheStepsAsHeDoesWhatEachAsks ()
	{
		StartTutorial ();
		Assert.Equal ("Help Space Dog and slide your finger to take off!", Indicator);
		Reach (FTUState.StateIntroduction2);
		Stays (120);
		Swipe ();
		Reach (FTUState.StateFirstBoostFTU);
		Assert.Equal ("Short tap to boost Space Dog\n0/3", Indicator);
		Stays (120);
		Tap ();
		Reach (FTUState.StateTwoBoostFTU);
		Assert.Equal ("Short tap to boost Space Dog\n1/3", Indicator);
		Stays (30);
		Tap ();
		Reach (FTUState.StateThreeBoostFTU);
		Stays (30);
		Tap ();
		Reach (FTUState.GlideEnergy);
		Assert.Equal ("Hold press to glide!", Indicator);
		// The glide step pauses the game, and the next lines show that a single tap does not
		// unpause it.
		Assert.Equal (0, Time.timeScale);
		Tap ();
		Stays (30);
		Assert.Equal (0, Time.timeScale);
		Hold (60);
		Assert.Equal (FTUState.GlideEnergy, Player.CurrentStateFTU);
		Hold (90);
		Release ();
		Reach (FTUState.StateRunXM);
		Assert.NotNull (GameObject.Find ("Nightmare(Clone)"));
		Reach (FTUState.StateWakeUP, 1200);
		FTUState[] expected = {
			FTUState.StateIntroduction, FTUState.StateIntroduction2, FTUState.StateFirstBoostFTU,
			FTUState.StateTwoBoostWaitFTU, FTUState.StateTwoBoostFTU, FTUState.StateThreeWaitBoostFTU, FTUState.StateThreeBoostFTU,
			FTUState.GlidePause, FTUState.GlideEnergy, FTUState.StateSuccess, FTUState.StateEndFTU,
			FTUState.StateRunXM, FTUState.StateNightmareAppears, FTUState.StateWaitNightmare, FTUState.StateWakeUP
		};
		Assert.Equal (expected, steps);
		// The expected path is also in ascending enum order, so the FTUState values are checked to
		// rise along the tutorial.
		Assert.Equal (expected.OrderBy (s => s), expected);
	}

	[Fact]
	public void TheGlideStepShowsTheHoldHintWhenThePlayerLetsGo ()
	{
		StartTutorial ();
		Boosts ();
		// The first child of the Hand object under AnimationCamera; it stays hidden while the
		// player holds and appears after a release.
		Transform feedback = GameObject.Find ("FTUScene/AnimationCamera").transform.Find ("Hand").GetChild (0);
		Hold (20);
		Assert.False (feedback.gameObject.activeSelf);
		Release ();
		Stays (150);
		Assert.True (feedback.gameObject.activeSelf);
	}

	[Fact]
	public void CrashingOffersAFreeRetryThatRevivesTheDogToFinishTheTutorial ()
	{
		StartTutorial ();
		Boosts ();
		Hold (20);
		Release ();
		// Waits up to 2400 frames for the retry popup that a crash after a short glide brings up.
		for (int i = 0; i < 2400 && GameObject.Find (Retry) == null; i++)
			Frame ();
		Assert.NotNull (GameObject.Find (Retry));
		Assert.True (Dog.HasCrashed);
		Assert.Equal (FTUState.GlideEnergy, Player.CurrentStateFTU);
		// The gauge is changed by -1 before the retry, so the Percentage of 1 asserted after the
		// click comes from the retry.
		Dog.GetComponent<GaugeController> ().Delta (-1);
		Play.Run ("click " + Retry);
		Assert.Null (GameObject.Find (Retry));
		Assert.False (Dog.HasCrashed);
		Assert.Equal (1, Dog.GetComponent<GaugeController> ().Percentage);
		Stays (30);
		// Thirty frames after the revive, the dog is above the ground height.
		Assert.True (Dog.transform.position.y > Dog.groundHeight);
		Hold (150);
		Release ();
		Reach (FTUState.StateWakeUP, 2400);
		Play.Run ("frames 150");
		Assert.Equal ("FTUMenuScene", Engine.CurrentScene);
	}

	[Fact]
	public void AtTheEndTheAlarmHandsOverToTheMenuAndASecondStartGoesThere ()
	{
		StartTutorial ();
		Boosts ();
		Hold (150);
		Release ();
		Reach (FTUState.StateWakeUP, 1500);
		Play.Run ("frames 60");
		Assert.True (Dog.HasCrashed && Dog.IsImmobile);
		Assert.Null (GameObject.Find (Retry));
		Assert.NotNull (GameObject.Find ("FTUScene/AnimationCamera/AlarmFTU(Clone)"));
		Play.Run ("frames 90");
		Assert.Equal ("FTUMenuScene", Engine.CurrentScene);
		Play.Run ("frames 600");
		Assert.Equal ("MenuScene", Engine.CurrentScene);
		// keepData makes the second start keep the finished tutorial, so Play now lands on
		// MenuScene and not on FTUScene.
		StartGame (true);
		Assert.Equal ("MenuScene", Engine.CurrentScene);
	}
}
