/*
 * Hooks the injected media delegate into the ad service, then dispatches a load-interstitial event
 * so the load callbacks can reach the delegate.
 */
using UnityEngine;

public class InitMediaCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IMediaDelegate MediaDelegate{ get; set; }

	public override void Execute()
	{
		Branono.ServiceLocator.Instance.MoPub.MoPubDelegate = MediaDelegate;
		dispatcher.Dispatch(MediaEvent.LOAD_INTERSTITIAL);
	}
}
