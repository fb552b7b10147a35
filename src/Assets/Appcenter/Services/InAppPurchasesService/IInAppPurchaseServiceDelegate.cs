/*
 * Joins the products, buy and consume delegate interfaces into one type, so a single object can
 * fill all three delegate slots; it adds no members.
 */
using Branono;

public interface IInAppPurchaseServiceDelegate : IInAppPurchaseGetProductsDelegate, IInAppPurchaseBuyProductDelegate, IInAppPurchaseConsumeProductDelegate
{
}
