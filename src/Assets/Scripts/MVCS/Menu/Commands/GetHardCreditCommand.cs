/*
 * Answers a request by dispatching the player's current hard credit on its refresh event.
 */
using UnityEngine;

public class GetHardCreditCommand : strange.extensions.command.impl.EventCommand 
{
	[Inject]
	public IPlayerData Data {get; set;}
	
	public override void Execute()
	{
		dispatcher.Dispatch(DataEvents.RefreshHardCredit, Data.HardCredit);
	}
}
