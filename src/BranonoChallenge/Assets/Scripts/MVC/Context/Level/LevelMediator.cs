/*
 * Ties the level view's lifetime to the mediator, initializing it on registration and clearing it
 * on removal.
 */
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

public class LevelMediator : EventMediator
{
    [Inject]
    public LevelView View { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();

        View.Initialize();
    }

	public override void OnRemove()
	{
		View.Clear();

		base.OnRemove();
	}
}
