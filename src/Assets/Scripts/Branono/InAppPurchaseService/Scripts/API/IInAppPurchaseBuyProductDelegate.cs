/*
 * Purchase callbacks: success, then validation success or failure with the transaction, plus a
 * parameterless failure.
 */
namespace Branono
{
	public interface IInAppPurchaseBuyProductDelegate
	{
		
		void PurchaseSucceeded( InAppPurchaseTransaction transaction );
		void PurchaseValidationSucceeded( InAppPurchaseTransaction transaction );
		void PurchaseValidationFailed( InAppPurchaseTransaction transaction );
		void PurchaseFailed();
	}
}
