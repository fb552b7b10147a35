/*
 * Bundles the arguments of a Facebook app request for IFacebookAdapter.AppRequest. The message,
 * action type, object id and recipients must be supplied. The rest default to null, or to empty
 * strings for data and title.
 */
namespace Branono.Services
{
	using System.Collections.Generic;
	using Facebook;

	public class FacebookAppRequestData : IFacebookData
	{
		/// <summary>
		/// Parameters are copied one to one into the properties of the same meaning, with no
		/// validation.
		/// </summary>
		public FacebookAppRequestData(string message, OGActionType actionType, string objectId, string[] to, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
		{
			Message = message;
			ActionType = actionType;
			ObjectId = objectId;
			To = to;
			Filters = filters;
			ExcludeIds = excludeIds;
			MaxRecipients = maxRecipients;
			Data = data;
			Title = title;
			Callback = callback;
		}

		public string Message { get; set; }
		public string[] To { get; set; }
		public List<object> Filters { get; set; }
		public string[] ExcludeIds { get; set; }
		public int? MaxRecipients { get; set; }
		public string Data { get; set; }
		public string Title { get; set; }
		public FacebookDelegate Callback { get; set; }
		
		/// <summary>
		/// FacebookMobileAdapter.AppRequest forwards Message through Callback to FB.AppRequest;
		/// ActionType and ObjectId are not among the arguments it passes.
		/// </summary>
		public OGActionType ActionType { get; set; }
		public string ObjectId { get; set; }		
	}
}
