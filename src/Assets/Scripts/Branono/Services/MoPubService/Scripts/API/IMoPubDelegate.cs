/*
 * Callbacks for interstitial load, failure and dismissal, and for ad load and failure.
 */
namespace Branono
{
	public interface IMoPubDelegate
	{
		void OnInterstitialLoadedEvent();
		void OnInterstitialFailedEvent();
		void OnInterstitialDismissedEvent();
		void OnAdLoadedEvent();
		void OnAdFailedEvent();
	}
}
