/*
 * Builds the Facebook payment product list through a chain of callbacks. It logs in if needed,
 * reads the user's currency from the Graph API, fetches the pack list from the app center, then
 * requests one Open Graph product per pack. Each product's price is taken in the user's currency,
 * with USD as the fallback, and the product is added to the products model. The pack list is
 * dispatched once when the packs arrive and again when every product response has been counted.
 */
using UnityEngine;
using Branono;
using Boomlagoon.JSON;
using Branono.Services;

public class FBRequestPaymentsListCommand : strange.extensions.command.impl.EventCommand
{
    /// <summary>
    /// Set by the currency request before packs are requested. A product callback can switch it to
    /// USD, and that change then applies to every product handled afterwards.
    /// </summary>
    private string UserCurrency;

    [Inject]
    public IInAppPacksModel PacksModel
    {
        get; set;
    }
    [Inject]
    public Branono.Services.IFacebookAdapter FacebookAdapter
    {
        get; set;
    }
    [Inject]
    public IInAppProductsModel ProductsModel
    {
        get; set;
    }
    
	public override void Execute ()
	{
		Debug.Log ("FBRequestPaymentsListCommand : Execute");

        RequestUserCurrency();
	}

    protected void RequestUserCurrency()
    {
        if (FacebookAdapter.IsLoggedIn)
        {
            // Only a response with no error and a non-empty body continues the chain.
            FacebookApiData fbData = new FacebookApiData("me?fields=currency", Facebook.HttpMethod.GET, (FBResult result) =>
                {
                    if(string.IsNullOrEmpty(result.Error) && !string.IsNullOrEmpty(result.Text))
                    {
                        JSONObject jsonData = JSONObject.Parse(result.Text);

                        // Expects a body shaped like {"currency":{"user_currency":...}}.
                        UserCurrency = jsonData["currency"].Obj["user_currency"].Str;
                        RequestPacks();
                    }
                });
            FacebookAdapter.Api(fbData);
        }
        else
        {
            // After a successful login the method calls itself and this time takes the logged-in
            // branch; a failed login ends the chain.
            FacebookLoginData fbData = new FacebookLoginData(string.Empty, (FBResult result) =>
                {
                    if (result.Error == null && result.Text != null && FacebookAdapter.IsLoggedIn)
                    {
                        RequestUserCurrency();
                    }
                });


            FacebookAdapter.Login(fbData);
        }
    }

	protected void RequestPacks()
	{
		HttpServiceComponent hs = HttpServiceComponent.Create("FBRequestPaymentsListCommand_GetPacks", (object result) =>
			{
				Debug.Log("FBRequestPaymentsListCommand : GetPacks Succeeded");
				// The same raw JSON is parsed into the model and then saved.
				PacksModel.UpdateFromJson (result as string);
                PacksModel.Save(result as string);
				dispatcher.Dispatch (ResponseEvent.PACKS_LIST, PacksModel.PackList);

                // Products are requested only now, because their ids come from the pack list.
                RequestOgProducts();
			});
		ServiceLocator.Instance.AppCenter.Get (hs, "pack");
	}

    protected void RequestOgProducts()
    {
        // Cleared first so products from an earlier run are not kept.
        ProductsModel.ProductsList.Clear();
        ProductsModel.ProductsDict.Clear();

        // Shared by every callback in the loop; a failed request never increments it.
        int productsReceived = 0;
        foreach (InAppPack pack in PacksModel.PackList)
        {
            // Dots in the product id become dashes in the URL, so a.b.c becomes a-b-c.
            string id = pack.ProductId.Replace(".", "-");

            HttpRequest hr = new HttpRequest();
            hr.Url = string.Format("{0}/OpenGraphs/product/{1}.json", Config.Instance.AppCenterUrl, id);
            Debug.Log(string.Format("FBRequestPaymentsListCommand : Request {0}", hr.Url));
            hr.Method = "GET";

            HttpServiceComponent hs = HttpServiceComponent.Create(string.Format("FBRequestPaymentsListCommand_GetProduct_{0}", id), (object result) =>
            {
                Debug.Log(result);
                JSONObject jo = JSONObject.Parse(result as string);

                InAppPurchaseProduct product = new InAppPurchaseProduct();
                product.ProductIdentifier = jo["id"].Str;
                product.Title = jo["title"].Str;
                product.Description = jo["description"].Str;

                string userCurrencyPrice = null;
                string usdPrice = "0";

                // A USD amount is remembered as it passes, and a match on the user's currency ends
                // the scan.
                foreach (JSONValue price in jo["prices"].Array)
                {
                    if (price.Obj["currency"].Str == "USD")
                    {
                        usdPrice = price.Obj["amount"].Str;
                    }

                    if (price.Obj["currency"].Str == UserCurrency)
                    {
                        userCurrencyPrice = price.Obj["amount"].Str;
                        break;
                    }
                }

                // With no user-currency price, the USD amount is used, or "0" if there is none,
                // and the currency becomes USD.
                if (string.IsNullOrEmpty(userCurrencyPrice))
                {
                    userCurrencyPrice = usdPrice;
                    UserCurrency = "USD";
                }

                product.Price = string.Format("{0} {1}", userCurrencyPrice, UserCurrency);
                product.CurrencyCode = UserCurrency;

                // Converted to micros, so 2.5 becomes 2500000.
                product.PriceAmountMicros = (long)(System.Convert.ToDouble(userCurrencyPrice) * 1000000.0);

                ProductsModel.ProductsList.Add(product);
                ProductsModel.ProductsDict.Add(product.ProductIdentifier, product);

                productsReceived++;
                // The count matches only after every product response has succeeded.
                if(productsReceived == PacksModel.PackList.Count)
                {
                    dispatcher.Dispatch(ResponseEvent.PACKS_LIST, PacksModel.PackList);
                }
            },
            (string error) =>
            {
                Debug.Log(error);
            });

            HttpRequestLoaderMobile loader = new HttpRequestLoaderMobile();
            loader.Go = hs.gameObject;
            loader.Send(hr, hs); //one shot
        }
    }
}
