/*
 * Fetches the logged-in user's inbox from the app server. On success it turns the JSON array into
 * InboxData entries and dispatches them, and on failure it dispatches a failure event. Nothing is
 * requested or dispatched when the user is not logged in.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class GetInboxCommand : strange.extensions.command.impl.EventCommand, Branono.IHttpServiceDelegate 
{
    public string Name { get; set; }

	[Inject]
	public Branono.Services.IFacebookAdapter FacebookAdapter{ get; set; }

	public override void Execute () 
	{
		if(FacebookAdapter.IsLoggedIn)
		{
			Branono.HttpServiceComponent http = Branono.HttpServiceComponent.Create("GetInboxCommand", OnSuccessH, OnErrorH);
			Branono.ServiceLocator.Instance.AppCenter.Get(http, "inbox/get/" + FacebookAdapter.UserId, string.Empty, string.Empty);
		}
	}

	public void OnSuccessH(object result)
	{
		Debug.Log("Retrieving inbox for user " + FacebookAdapter.UserId);
		JSONArray response = JSONArray.Parse(result.ToString());
		InboxData[] inboxData = new InboxData[response.Length];
		for(int i = 0 ; i < response.Length ; i++)
		{
			inboxData[i].Interlocutor = response[i].Obj["sender"].Str;
			// The numeric type field is cast straight to InboxType, so the server's values must
			// match the enum's numbers.
			inboxData[i].Type = (InboxType)response[i].Obj["type"].Number;

			// Data is optional, and entries without it keep their default value.
			if(response[i].Obj.ContainsKey("data"))
			{
				inboxData[i].Data = response[i].Obj["data"].Str;
			}

		}

		dispatcher.Dispatch(InboxEvents.GetContentSuccess, inboxData);
	}
	
	public void OnErrorH(string error)
	{
		Debug.Log("Failed to retrieve inbox for user " + FacebookAdapter.UserId);
		dispatcher.Dispatch(InboxEvents.GetContentFailed);
	}
}
