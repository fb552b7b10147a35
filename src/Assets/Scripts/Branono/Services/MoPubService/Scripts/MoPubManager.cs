// Stand-in for the MoPub ads SDK behind IMoPubManager: no ad is available unless a test or the GAME_ADS_AVAILABLE setting says so.
using System;

namespace Branono
{
	public class MoPubManager : IMoPubManager
	{
		/// <summary>
		/// Read once when the manager is created, and only the exact string "1" turns ads on;
		/// because it is a public field, it can be set directly afterwards.
		/// </summary>
		public bool AdAvailable = Environment.GetEnvironmentVariable("GAME_ADS_AVAILABLE") == "1";
		private bool bannerCreated;

		public int InterstitialsShown { get; private set; }

		public string BannerID { get; set; }
		public string InterstitialID { get; set; }
		public string CrossPromoID { get; set; }
		public IMoPubDelegate MoPubDelegate { get; set; }

		public void CreateBanner()
		{
			// CreateBanner shows the banner at once; DestroyBanner only clears this flag, so later
			// ShowBanner calls raise no event.
			bannerCreated = true;
			ShowBanner();
		}

		public void DestroyBanner()
		{
			bannerCreated = false;
		}

		public void ShowBanner()
		{
			if (bannerCreated && AdAvailable && MoPubDelegate != null)
			{
				MoPubDelegate.OnAdLoadedEvent();
			}
		}

		public void HideBanner()
		{
		}

		public void RequestInterstitialAd()
		{
			// Nothing is loaded here: when ads are on and a delegate is set, the loaded event
			// fires synchronously inside this call.
			if (AdAvailable && MoPubDelegate != null)
			{
				MoPubDelegate.OnInterstitialLoadedEvent();
			}
		}

		public void ShowInterstitialAd()
		{
			if (!AdAvailable)
			{
				return;
			}
			// Counted only when ads are on and before the dismissed event, so a delegate that
			// reads InterstitialsShown in that event sees the new count.
			InterstitialsShown++;
			if (MoPubDelegate != null)
			{
				MoPubDelegate.OnInterstitialDismissedEvent();
			}
		}

		public void RequestCrossPromo()
		{
		}

		public void ShowCrossPromo()
		{
		}

		public void Initialize()
		{
		}
	}
}
