/*
 * Ties the wheel view's setup and teardown to the mediator, calling Initialize on register and
 * Clear on remove.
 */
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;

public class WheelMediator : EventMediator {
	
	[Inject]
	public WheelView View{ set; get; }
	
	public override void OnRegister() {
		base.OnRegister();
		View.Initialize();
	}
	
	public override void OnRemove() {
		View.Clear();
		base.OnRemove();
	}
}
