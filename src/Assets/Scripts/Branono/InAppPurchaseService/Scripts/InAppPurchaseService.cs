// Stand-in for the app stores' billing behind IInAppPurchaseService: products from the packs data; a purchase fails as cancelled unless a test's own call sets Pays.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Boomlagoon.JSON;

namespace Branono
{
	/// <summary>
	/// Keeps products and pending transactions in memory and reports each outcome to whichever
	/// delegate is set; if that delegate is null, the outcome is dropped.
	/// </summary>
	public class InAppPurchaseService : IInAppPurchaseService
	{
		/// <summary>
		/// Starts empty, so GetProductsInformations before Setup matches no pack and reports an
		/// empty list.
		/// </summary>
		private string[] productIdentifiers = new string[0];

		public InAppPurchaseService()
		{
			ProductsList = new List<InAppPurchaseProduct>();
			ProductsDict = new Dictionary<string, InAppPurchaseProduct>();
			PendingTransactions = new InAppPurchaseTransactionsContainer();
		}

		/// <summary>
		/// When false, Purchase reports PurchaseFailed and creates no transaction.
		/// </summary>
		public bool Pays { get; set; }

		public List<InAppPurchaseProduct> ProductsList { get; private set; }
		public Dictionary<string, InAppPurchaseProduct> ProductsDict { get; private set; }
		public float AppleRate { get; private set; }
		public float EuroRate { get; private set; }
		public IInAppPurchaseGetProductsDelegate GetProductsDelegate { get; set; }
		public IInAppPurchaseBuyProductDelegate BuyProductDelegate { get; set; }
		public IInAppPurchaseConsumeProductDelegate ConsumeProductDelegate { get; set; }
		public InAppPurchaseTransactionsContainer PendingTransactions { get; private set; }
		public bool IsSetupDone { get; private set; }
		public bool IsInitializationDone { get; private set; }

		public void Setup(string[] productIdentifiers)
		{
			// Setup only records the identifiers; products load later, in GetProductsInformations.
			this.productIdentifiers = productIdentifiers;
			IsSetupDone = true;
		}

		public void Initialize()
		{
			IsInitializationDone = true;
		}

		public void LoadPendingTransactions()
		{
		}

		public void SavePendingTransactions()
		{
		}

		public void ValidatePendingTransactions()
		{
		}

		public void GetProductsInformations()
		{
			// Both collections are cleared first, so each call rebuilds from packs.json instead of
			// adding to earlier results.
			ProductsList.Clear();
			ProductsDict.Clear();
			foreach (JSONValue pack in JSONArray.Parse(Resources.Load<TextAsset>("AppCenterLocalData/packs.json").text))
			{
				string id = pack.Obj.GetString("productId");
				// Only packs whose productId was passed to Setup are kept. With a repeated id, the
				// list holds both entries and the dictionary keeps the last.
				if (Array.IndexOf(productIdentifiers, id) < 0)
				{
					continue;
				}
				InAppPurchaseProduct product = new InAppPurchaseProduct();
				product.ProductIdentifier = id;
				product.CurrencyCode = pack.Obj.GetString("currency");
				// A price of 4.99 gives 4990000; Math.Round absorbs floating error such as
				// 4989999.9999.
				product.PriceAmountMicros = (long)Math.Round(pack.Obj.GetNumber("price") * 1000000);
				// InvariantCulture always uses a dot, so 4.99 with currency EUR becomes "4.99
				// EUR".
				product.Price = pack.Obj.GetNumber("price").ToString("0.00", CultureInfo.InvariantCulture) + " " + product.CurrencyCode;
				ProductsList.Add(product);
				ProductsDict[id] = product;
			}
			if (GetProductsDelegate != null)
			{
				GetProductsDelegate.ProductsLoadSucceeded(ProductsList);
			}
		}

		public void Purchase(string productId)
		{
			if (!Pays)
			{
				if (BuyProductDelegate != null)
				{
					BuyProductDelegate.PurchaseFailed();
				}
				return;
			}
			InAppPurchaseTransaction transaction = new InAppPurchaseTransaction();
			// The "N" format gives 32 hex digits without hyphens.
			transaction.TransactionId = Guid.NewGuid().ToString("N");
			transaction.ProductId = productId;
			// Stored under its id so that Consume, ValidatePurchase and ClosePendingTransaction
			// can find it later.
			PendingTransactions[transaction.TransactionId] = transaction;
			if (BuyProductDelegate != null)
			{
				BuyProductDelegate.PurchaseSucceeded(transaction);
			}
		}

		public void Purchase(InAppPurchaseProduct product)
		{
			Purchase(product.ProductIdentifier);
		}

		public void Restore()
		{
		}

		public InAppPurchaseProduct getProduct(string productIdentifier)
		{
			InAppPurchaseProduct product;
			// An unknown identifier returns null.
			ProductsDict.TryGetValue(productIdentifier, out product);
			return product;
		}

		public void Consume(InAppPurchaseTransaction transaction)
		{
			// Without a consume delegate, nothing is checked or reported.
			if (ConsumeProductDelegate == null)
			{
				return;
			}
			// Consumption succeeds only while the transaction is still pending; after
			// ClosePendingTransaction the same transaction fails.
			if (PendingTransactions.ContainsKey(transaction.TransactionId))
			{
				ConsumeProductDelegate.ConsumeSucceeded(transaction);
			}
			else
			{
				ConsumeProductDelegate.ConsumeFailed(transaction);
			}
		}

		public void ValidatePurchase(string transactionId)
		{
			InAppPurchaseTransaction transaction;
			// For an unknown id, or when no buy delegate is set, the transaction is not marked
			// valid.
			if (!PendingTransactions.TryGetValue(transactionId, out transaction) || BuyProductDelegate == null)
			{
				return;
			}
			transaction.IsValid = true;
			BuyProductDelegate.PurchaseValidationSucceeded(transaction);
		}

		public void ClosePendingTransaction(string transactionId)
		{
			PendingTransactions.Remove(transactionId);
		}

		public void PurchaseDone()
		{
		}
	}
}
