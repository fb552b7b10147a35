/*
 * Loads the player's data from the cloud user record's JSON. It then broadcasts the loaded soft
 * credit, hard credit, stars and sound settings across contexts before asking the cloud layer to
 * pull.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

public class LoadGameDatasCommand : strange.extensions.command.impl.EventCommand
{
	[Inject (strange.extensions.context.api.ContextKeys.CROSS_CONTEXT_DISPATCHER)]
	public IEventDispatcher crossContextDispatcher{ get; set; }

	[Inject]
	public Branono.Services.ICloudUserData UserData{ get; set; }

	[Inject]
	public IPlayerData PlayerData{ get; set; }

	public override void Execute ()
	{
		Debug.Log("LoadGameDatasCommand: Execute.");
		// Must run before the dispatches below, because they read the values it fills in.
		PlayerData.FromJson(UserData.UserData.JsonData);
		crossContextDispatcher.Dispatch (DataEvents.RefreshSoftCredit, PlayerData.SoftCredit);
		crossContextDispatcher.Dispatch (DataEvents.RefreshHardCredit, PlayerData.HardCredit);
		crossContextDispatcher.Dispatch (DataEvents.RefreshStars, PlayerData.Stars);
		crossContextDispatcher.Dispatch (SoundEvents.UPDATE_SETTINGS);
		dispatcher.Dispatch(CloudEvent.PULL);
	}
}
