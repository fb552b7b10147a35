/*
 * Dispatches the player's current star count on the stars refresh event.
 */
using UnityEngine;

public class GetStarsCommand : strange.extensions.command.impl.EventCommand 
{
	[Inject]
	public IPlayerData Data {get; set;}
	
	public override void Execute()
	{
		dispatcher.Dispatch(DataEvents.RefreshStars, Data.Stars);
	}
}
