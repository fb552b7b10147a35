/*
 * Answers a HUD request by dispatching the injected level data object itself with the
 * RefreshLevelData event.
 */
using UnityEngine;
using strange.extensions;
using strange.extensions.mediation.impl;
using strange.extensions.command.impl;


public class GetLevelDataCommand : EventCommand {

    [Inject]
    public ILevelData Level{ get; set;}

    public override void Execute()
    {
        dispatcher.Dispatch(HUDGameEvent.RefreshLevelData,Level);
    }

}
