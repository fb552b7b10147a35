/*
 * Holds the store listing of one in-app purchase product: title, description, identifier, price as
 * text, a long amount and currency code and symbol.
 */
namespace Branono
{
    public class InAppPurchaseProduct
    {
        public InAppPurchaseProduct()
        {
        }

        public string Title { get; set; }
        public string Price { get; set; }
        public long PriceAmountMicros { get; set; }
        public string CurrencyCode { get; set; }
        public string CurrencySymbol { get; set; }
        public string Description { get; set; }
        public string ProductIdentifier { get; set; }
    }
}
