/*
 * Looks up a product by the id in the event data and dispatches the result; null data dispatches
 * nothing.
 */
using UnityEngine;

public class RequestProductCommand : strange.extensions.command.impl.EventCommand
{

    [Inject]
    public IInAppProductsModel InAppProductsModel
    {
        get; set;
    }

    public override void Execute()
    {
        if (evt.data == null) return;
        string productId = evt.data as string;

        dispatcher.Dispatch(ResponseEvent.PRODUCT, InAppProductsModel.getProduct(productId));
    }
}
