/*
 * Bundles the arguments of a Facebook feed post for IFacebookAdapter.Feed. Every constructor
 * parameter is optional: strings default to empty and the properties map and callback to null, so
 * a bare new FacebookFeedData() is valid. FacebookMobileAdapter.Feed passes the properties to
 * FB.Feed in the order they are declared here.
 */
namespace Branono.Services
{
	using System.Collections.Generic;
	using Facebook;

	public class FacebookFeedData : IFacebookData
	{
		/// <summary>
		/// The parameter names differ from the properties they fill: toId sets To and link sets
		/// LinkUrl.
		/// </summary>
		public FacebookFeedData(
			string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
			string picture = "", string mediaSource = "", string actionName = "", string actionLink = "",
			string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
		{
			To = toId;
			LinkUrl = link;
			LinkName = linkName;
			LinkCaption = linkCaption;
			LinkDescription = linkDescription;
			Picture = picture;
			MediaSource = mediaSource;
			ActionName = actionName;
			ActionLink = actionLink;
			Reference = reference;
			Properties = properties;
			Callback = callback;
		}
		
		public string To { get; set; }
		public string LinkUrl { get; set; }
		public string LinkName { get; set; }
		public string LinkCaption { get; set; }
		public string LinkDescription { get; set; }
		public string Picture { get; set; }
		public string MediaSource { get; set; }
		public string ActionName { get; set; }
		public string ActionLink { get; set; }
		public string Reference { get; set; }
		public Dictionary<string, string[]> Properties { get; set; }
		public FacebookDelegate Callback { get; set; }
	}
}
