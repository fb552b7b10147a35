/*
 * Answers a request by dispatching the player's current soft credit on its refresh event.
 */
using UnityEngine;

public class GetSoftCreditCommand : strange.extensions.command.impl.EventCommand 
{
	[Inject]
	public IPlayerData Data {get; set;}
	
	public override void Execute()
	{
		dispatcher.Dispatch(DataEvents.RefreshSoftCredit, Data.SoftCredit);
	}
}
