/*
 * Callbacks reporting whether consuming a purchase transaction succeeded or failed.
 */
namespace Branono
{
	public interface IInAppPurchaseConsumeProductDelegate
	{
		
		void ConsumeSucceeded( InAppPurchaseTransaction transaction );
		void ConsumeFailed( InAppPurchaseTransaction transaction );
	}
}
