/*
 * Declares a rate-app popup that takes an app id, custom texts and a debug flag. It can force a
 * prompt with an optional rate-later button, rate the app, or close. Its four Did methods match
 * the methods of IRatePopupDelegate.
 */
namespace Branono.Views
{
	public interface IRatePopup
	{
		IRatePopupDelegate Delegate { set; get; }
		
		void SetAppId( string appId );	
		void SetCustomAlertTitle( string title );	
		void SetCustomAlertMessage( string message );
		void SetCustomAlertTexts( string title, string message, string cancelTitle, string rateTitle, string rateLaterTitle );	
		void ForceShowPrompt( bool displayRateLaterButton );
		void SetDebug( bool debug );

		void RateApp();
	
		void CloseRateView();		
		void UseInAppRateView( bool value );

		void DidDisplayAlert();
		
		void DidDeclineToRate();
		
		void DidOptToRate();
		
		void DidOptToRemindLater();
	}
}
