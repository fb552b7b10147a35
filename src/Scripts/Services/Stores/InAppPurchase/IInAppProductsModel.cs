/*
 * Products as both a list and a dictionary, with lookup by product identifier.
 */
using System.Collections.Generic;
using Branono;

public interface IInAppProductsModel
{
	List<InAppPurchaseProduct> ProductsList { get; }
	Dictionary<string, InAppPurchaseProduct> ProductsDict { get; }
	InAppPurchaseProduct getProduct(string productIdentifier);
}
