/*
 * Binds one in-app product tile to the store flow, using the view's name as the product identifier
 * for every request, response filter and purchase. On registration it subscribes to the view's BUY
 * event and to the global product, pack and product-list responses, then requests product and pack
 * data and sets the sprite from that same name. Responses for other identifiers are ignored, so
 * many tiles can share one dispatcher. OnRemove detaches every listener added in OnRegister before
 * clearing the view.
 */
using strange.extensions.mediation.impl;
using Branono;
using strange.extensions.dispatcher.eventdispatcher.api;

public class InAppProductMediator : EventMediator
{
    [Inject]
    public InAppProductView View { get; set; }

    public InAppProductMediator()
    {

    }

    // This is run for all mediators when the context builds!!
    public override void OnRegister()
    {
        base.OnRegister();
        View.Initialize();

        View.dispatcher.AddListener("BUY", OnBuy);
        dispatcher.AddListener(ResponseEvent.PRODUCT, OnProductResponse);
        dispatcher.AddListener(ResponseEvent.PACK, OnPackResponse);
        dispatcher.AddListener(ResponseEvent.PRODUCTS_LIST, OnProductsListResponse);

        // These requests go out after the listeners are attached, so any response dispatched
        // during these calls still reaches this mediator.
        dispatcher.Dispatch(RequestEvent.PRODUCT, View.name);
        dispatcher.Dispatch(RequestEvent.PACK, View.name);
        View.Sprite.spriteName = View.name;
    }

    void OnProductResponse(IEvent evt)
    {
        InAppPurchaseProduct product = evt.data as InAppPurchaseProduct;
        if (product == null || product.ProductIdentifier != View.name)
            return;

        View.Price.text = product.Price;
    }

    void OnProductsListResponse()
    {
        // Each product-list response asks again for this tile's product, which refreshes the
        // price.
        dispatcher.Dispatch(RequestEvent.PRODUCT, View.name);
    }

    void OnPackResponse(IEvent evt)
    {
        
        InAppPack pack = evt.data as InAppPack;

        if (pack == null || pack.ProductId != View.name)
            return;

        int quantity = 0;
        // Credits are checked first, so a pack holding both keys shows only coins; for example 500
        // credits gives "500 " plus the localized Coins text. With neither key the label keeps its
        // old text.
        if (pack.Products.TryGetValue("credits", out quantity))
        {
            View.Label.text = quantity.ToString() + " " + ServiceLocator.Instance.Localization.Get("Coins");
        }
        else if (pack.Products.TryGetValue("bones", out quantity))
        {
            View.Label.text = quantity.ToString() + " " + ServiceLocator.Instance.Localization.Get("Bones");
        }
    }

    void OnBuy()
    {
        dispatcher.Dispatch(InAppPurchaseEvent.BUY_PRODUCT, View.name);
    }

    public override void OnRemove()
    {
        View.dispatcher.RemoveListener("BUY", OnBuy);
        dispatcher.RemoveListener(ResponseEvent.PRODUCT, OnProductResponse);
        dispatcher.RemoveListener(ResponseEvent.PACK, OnPackResponse);
        dispatcher.RemoveListener(ResponseEvent.PRODUCTS_LIST, OnProductsListResponse);

        View.Clear();

        base.OnRemove();
    }

}
