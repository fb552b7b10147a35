/*
 * Declares fade-in and fade-out calls, each with its own finished event.
 */
using System;
using UnityEngine;

public interface ITransition
{
	event EventHandler OnFadeInFinished;
	event EventHandler OnFadeOutFinished;
	
	void FadeIn();
	void FadeOut();
}
