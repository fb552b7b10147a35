/*
 * Declares an in-app purchase service that covers setup with product identifiers, initialization,
 * loading product information, purchasing, restoring and consuming. Outcomes go through three
 * settable delegates. Products are exposed both as a list and as a string-keyed dictionary.
 * Pending transactions live in a container that can be loaded, saved and validated, or closed by
 * transaction id. IsSetupDone and IsInitializationDone are read-only flags paired with Setup and
 * Initialize.
 */
using System.Collections.Generic;

namespace Branono
{
	public interface IInAppPurchaseService
	{
		List<InAppPurchaseProduct> ProductsList { get; }
		Dictionary<string, InAppPurchaseProduct> ProductsDict { get; }
		
		float AppleRate { get; }
		float EuroRate { get; }
		
		IInAppPurchaseGetProductsDelegate	GetProductsDelegate{ get; set; }
		IInAppPurchaseBuyProductDelegate	BuyProductDelegate{ get; set; }
		IInAppPurchaseConsumeProductDelegate	ConsumeProductDelegate{ get; set; }
		
		InAppPurchaseTransactionsContainer PendingTransactions{ get; }
		
		bool IsSetupDone{ get; }
		void Setup( string[] productIdentifiers );
		
		bool IsInitializationDone{ get; }
		void Initialize();
		
		void LoadPendingTransactions();
		void SavePendingTransactions();
		void ValidatePendingTransactions();
		
		void GetProductsInformations();
		
		void Purchase( string productId );
		void Purchase( InAppPurchaseProduct product );
		void Restore();
		
		InAppPurchaseProduct getProduct( string productIdentifier);
		
		void Consume( InAppPurchaseTransaction transaction );
		void ValidatePurchase( string transactionId );
		void ClosePendingTransaction( string transactionId );
		void PurchaseDone();
	}
}
