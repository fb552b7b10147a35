/*
 * Starts a purchase of the product whose id is the event data and records a payment in tracking
 * right away, without waiting for the purchase result; data that is not a string is ignored.
 */
using UnityEngine;
using Branono;

public class InAppPurchaseBuyProductCommand : strange.extensions.command.impl.EventCommand
{

    [Inject]
    public IInAppPurchaseService InAppPurchaseService
    {
        get; set;
    }
    [Inject]
    public IParseTracker ParseTracker
    {
        get; set;
    }

    public override void Execute()
    {
        string productId = evt.data as string;
        if (productId == null) return;

        InAppPurchaseService.Purchase(productId);
        this.ParseTracker.TrackPayment();
    }
}
