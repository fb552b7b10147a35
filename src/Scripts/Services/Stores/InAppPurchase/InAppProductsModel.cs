/*
 * Holds purchasable products in a list and in a dictionary keyed by identifier. Both start empty,
 * this class does not keep the two in step, and getProduct reads only the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using Branono;



public class InAppProductsModel : IInAppProductsModel {
	
	
	public List<InAppPurchaseProduct> ProductsList {
		get ;
		private set ;
	}
	
	public Dictionary<string, InAppPurchaseProduct> ProductsDict {
		get ;
		private set ;
	}

    public InAppPurchaseProduct getProduct(string productIdentifier)
    {
        if (productIdentifier == null || ProductsDict == null)
        {
            return null;
        }

        InAppPurchaseProduct product = null;
        // TryGetValue leaves product null for an unknown identifier, so a miss returns null rather
        // than throwing.
        ProductsDict.TryGetValue(productIdentifier, out product);

        return product;
    }

	
	public InAppProductsModel(){
		ProductsList = new List<InAppPurchaseProduct> ();
		ProductsDict = new Dictionary<string, InAppPurchaseProduct> ();
	}
}
