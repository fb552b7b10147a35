/*
 * Ties the pause HUD view's lifetime to the mediator: Initialize on registration, Clear on
 * removal.
 */
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;

public class HUDPauseMediator : EventMediator
{
    [Inject]
    public HUDPauseView View { get; set; }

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
