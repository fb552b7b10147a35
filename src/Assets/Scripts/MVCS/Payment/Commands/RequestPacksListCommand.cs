/*
 * Answers with ResponseEvent.PACKS_LIST, carrying the packs model's current list.
 */
using UnityEngine;

public class RequestPacksListCommand : strange.extensions.command.impl.EventCommand
{

    [Inject]
    public IInAppPacksModel PacksModel
    {
        get; set;
    }

    public override void Execute()
    {
        dispatcher.Dispatch(ResponseEvent.PACKS_LIST, this.PacksModel.PackList);
    }
}
