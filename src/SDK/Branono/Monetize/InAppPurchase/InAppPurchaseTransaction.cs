/*
 * A purchase transaction record, plus a string-keyed dictionary type that holds such records.
 */
using System.Collections.Generic;

namespace Branono
{
	public class InAppPurchaseTransaction
	{
		public string TransactionId { get; set; }
		public string ProductId { get; set; }
		public bool IsValid { get; set; }
	}

	public class InAppPurchaseTransactionsContainer : Dictionary<string, InAppPurchaseTransaction>
	{
	}
}
