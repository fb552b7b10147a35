/*
 * Declares an ad manager that holds banner, interstitial and cross-promo ids and a delegate.
 * Banners can be created, destroyed, shown and hidden, while interstitials and cross-promos are
 * requested and shown.
 */
namespace Branono
{
	public interface IMoPubManager
	{
		string BannerID{ get; set; }
		string InterstitialID{ get; set; }
		string CrossPromoID{ get; set; }
		IMoPubDelegate MoPubDelegate{ get; set; }
		
		void CreateBanner();
		void DestroyBanner();
		void ShowBanner();
		void HideBanner();
		
		void RequestInterstitialAd();
		void ShowInterstitialAd();
		
		void RequestCrossPromo();
		void ShowCrossPromo();
		
		void Initialize();
		
	}
}
