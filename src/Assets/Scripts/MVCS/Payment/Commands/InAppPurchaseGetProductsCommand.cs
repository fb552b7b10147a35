/*
 * Asks the in-app purchase service for product information, then logs that the command ran.
 */
using UnityEngine;
using Branono;



public class InAppPurchaseGetProductsCommand : strange.extensions.command.impl.EventCommand
{
    [Inject]
    public IInAppProductsModel inAppProductsModel
    {
        get; set;
    }
    

    [Inject]
    public IInAppPurchaseService InAppPurchaseService
    {
        get; set;
    }

    public override void Execute()
    {
        InAppPurchaseService.GetProductsInformations();
        Debug.Log("Executing Get Products Command");
    }
}
