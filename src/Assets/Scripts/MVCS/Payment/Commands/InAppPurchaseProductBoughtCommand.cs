/*
 * Grants the contents of a bought pack, identified by the product id in the event data. Credits
 * become soft goods and bones become hard goods through virtual-goods updates. When the product is
 * known, the purchase is tracked with its price. After that, the product id goes to the Adjust
 * tracking event and the player is marked as paying.
 */
using UnityEngine;
using Branono;



public class InAppPurchaseProductBoughtCommand : strange.extensions.command.impl.EventCommand
{

    [Inject]
    public IInAppPacksModel PacksModel
    {
        get; set;
    }

    [Inject]
    public IInAppProductsModel ProductsModel
    {
        get; set;
    }

    [Inject]
    public IPlayerData PlayerData
    {
        get; set;
    }


    public override void Execute()
    {
        string productId = evt.data as string;
        // A null or empty id stops here, before anything is looked up.
        if (string.IsNullOrEmpty(productId)) return;


        InAppPack pack = PacksModel.GetPack (productId);
		InAppPurchaseProduct product =  ProductsModel.getProduct(productId);
		
		// An unknown pack stops here, before anything is granted or tracked.
		if (pack == null) return;

        int miTogive = 0;

        //Update Player
        if(pack.Products.TryGetValue("credits", out miTogive))
        {
            dispatcher.Dispatch(DataEvents.UpdateVirtualGoods, VirtualGoodData.Create(VirtualGoodType.SOFT, miTogive));
        }
        // Both keys are checked independently, so one pack can give soft and hard goods together.
        if (pack.Products.TryGetValue("bones", out miTogive))
        {
            dispatcher.Dispatch(DataEvents.UpdateVirtualGoods, VirtualGoodData.Create(VirtualGoodType.HARD, miTogive));
        }

        //Track Insights
		
		//We get back price from product list which is the official way, instead of the one in native code (which would work but generate conversion issue)
		if (product != null)
		{
		// Micros become a two-decimal string, so 4990000 becomes 4.99.
		string price = (product.PriceAmountMicros / 1000000.0).ToString("F2");
        
        Branono.ServiceLocator.Instance.Insights.TrackEvent(System.Convert.ToInt32(pack.InsightsId), 
                                                            InsightsPaymentDatasBuilder.Build(string.Empty, price, product.CurrencyCode));
		}
        //Adjust
        dispatcher.Dispatch(AdjustEvent.TRACK_PRODUCT, productId);

        PlayerData.IsPayingUser = true;
    }
}
