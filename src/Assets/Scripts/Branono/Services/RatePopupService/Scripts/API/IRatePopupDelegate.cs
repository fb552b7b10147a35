/*
 * Receives the rate popup's outcomes: alert shown, declined, opted to rate, or remind later.
 */
namespace Branono.Views
{
	public interface IRatePopupDelegate
	{
		void DidDisplayAlert();
		
		void DidDeclineToRate();
		
		void DidOptToRate();
		
		void DidOptToRemindLater();
	}
}
