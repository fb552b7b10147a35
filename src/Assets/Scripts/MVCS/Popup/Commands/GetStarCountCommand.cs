/*
 * Sends the player's star count on the garage's star-count return event.
 */
using UnityEngine;

public class GetStarCountCommand : strange.extensions.command.impl.EventCommand 
{
    [Inject]
    public IPlayerData Data { get; set; }

    public override void Execute()
    {
        dispatcher.Dispatch(GarageEvents.ReturnStarCount, Data.Stars);
    }
}
