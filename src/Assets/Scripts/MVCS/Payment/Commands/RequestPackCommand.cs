/*
 * Dispatches ResponseEvent.PACK with the model's pack for the event's product id; with no data,
 * nothing is sent.
 */
using UnityEngine;

public class RequestPackCommand : strange.extensions.command.impl.EventCommand
{

    [Inject]
    public IInAppPacksModel PacksModel
    {
        get; set;
    }

    public override void Execute()
    {
        if (evt.data == null) return;
        string productId = evt.data as string;

        dispatcher.Dispatch(ResponseEvent.PACK, PacksModel.GetPack(productId));
    }
}
