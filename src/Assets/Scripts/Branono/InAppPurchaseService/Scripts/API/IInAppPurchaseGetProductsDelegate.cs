/*
 * Receives the outcome of a product load: either the loaded product list or a failure.
 */
using System.Collections.Generic;

namespace Branono
{
	public interface IInAppPurchaseGetProductsDelegate
	{
		void ProductsLoadSucceeded( List<InAppPurchaseProduct> productsList );
		void ProductsLoadFailed();
	}
}
