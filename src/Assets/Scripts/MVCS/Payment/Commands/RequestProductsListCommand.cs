/*
 * Dispatches the products model's list in its current state.
 */
using UnityEngine;

public class RequestProductsListCommand : strange.extensions.command.impl.EventCommand
{

    [Inject]
    public IInAppProductsModel inAppProductModel
    {
        get; set;
    }

    public override void Execute()
    {
        dispatcher.Dispatch(ResponseEvent.PRODUCTS_LIST, this.inAppProductModel.ProductsList);
    }
}
