/*
 * Builds a JSON message from the InboxData in the event, with the current user as sender, and
 * posts it to the recipient's inbox on the app server. The server's reply becomes a success or
 * failure event.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class SendInboxCommand : strange.extensions.command.impl.EventCommand, Branono.IHttpServiceDelegate
{
		public string Name { get; set; }

		[Inject]
		public Branono.Services.IFacebookAdapter FacebookAdapter{ get; set; }

		public override void Execute ()
		{
		
				// The event payload must be an InboxData, and its Interlocutor names the
				// recipient, not the sender.
				var inboxData = (InboxData)evt.data;
				JSONObject message = new JSONObject ();
				message ["type"] = (int)inboxData.Type;
				message ["data"] = inboxData.Data;
				message ["sender"] = FacebookAdapter.UserId;
		
				Branono.AppCenterVariables postData = new Branono.AppCenterVariables(string.Empty);
				postData.Add("message", message.ToString());
		
				Branono.HttpServiceComponent http = Branono.HttpServiceComponent.Create ("SendInboxCommand", OnSuccessH, OnErrorH);
				Branono.ServiceLocator.Instance.AppCenter.Post (http, "inbox/post/" + inboxData.Interlocutor, postData);
		
				Debug.Log ("Sent inbox to user " + inboxData.Interlocutor);
		}
	
		public void OnSuccessH (object result)
		{
				dispatcher.Dispatch (InboxEvents.SendDataSuccess);
		}
	
		public void OnErrorH (string error)
		{
				dispatcher.Dispatch (InboxEvents.SendDataFailed);
		}
}
