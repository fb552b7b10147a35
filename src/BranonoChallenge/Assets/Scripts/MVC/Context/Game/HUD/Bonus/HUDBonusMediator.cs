/*
 * Ties the bonus HUD view's lifetime to the mediator: Initialize on registration, Clear on
 * removal.
 */
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;

public class HUDBonusMediator : EventMediator
{
    [Inject]
    public HUDBonusView View { get; set; }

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
