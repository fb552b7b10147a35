/*
 * Passes the item id from the event data to the player's ViewItem.
 */
using UnityEngine;

public class SetViewedItemCommand : strange.extensions.command.impl.EventCommand 
{
    [Inject]
    public IPlayerData Data { get; set; }
	
	public override void Execute()
	{
        Data.ViewItem((int)evt.data);
	}
}
