/*
 * Writes the player's data as JSON into the cloud user record, then dispatches a push so the cloud
 * layer can upload it.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

public class SaveGameDatasCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public Branono.Services.ICloudUserData userData{ get; set; }

	[Inject]
	public IPlayerData playerData{ get; set; }

	public override void Execute ()
	{
		Debug.Log("SaveGameDatasCommand: Execute.");
		userData.UserData.Save(playerData.ToJson());
		dispatcher.Dispatch(CloudEvent.PUSH);
	}
}
