/*
 * Broadcasts the injected balancing data object on the balancing refresh event.
 */
using UnityEngine;

public class GetBalancingDataCommand : strange.extensions.command.impl.EventCommand 
{
	[Inject]
	public IBalancingData BalancingData {get; set;}
	
	public override void Execute()
	{
		dispatcher.Dispatch (DataEvents.RefreshBalancingData, BalancingData);
	}
}
