/*
 * Sends the player's equipment to the garage, then a refresh carrying item id 0.
 */
using UnityEngine;

public class GetEquipmentCommand : strange.extensions.command.impl.EventCommand 
{
	[Inject]
	public IPlayerData PlayerData {get; set;}
	
	public override void Execute()
	{
		dispatcher.Dispatch (GarageEvents.ReturnEquipment, PlayerData.Equipment);
        dispatcher.Dispatch(GarageEvents.Refresh, 0);
	}
}
