/*
 * Builds a POST Graph API request that publishes an Open Graph action. The action's object is
 * given as a URL whose path carries every parameter as "/key/value" segments. The text fields are
 * Base64-encoded first so their contents cannot add path segments. Optional flags for explicit
 * sharing and a friend's profile are added as extra form fields.
 */
namespace Branono.Services
{
	using UnityEngine;
	using System.Collections.Generic;
	using Facebook;
	using System.Text;

	public class FacebookOpenGraphData : FacebookApiData
	{
		public FacebookOpenGraphData(string title, string description, string image, string link, string fbid, string fbAppId, string fbAppNamespace, string ogAction, string ogObject, string locale, bool isExplicit = false, string friendFbid = null, FacebookDelegate callback = null)
		{
			IsExplicit = isExplicit;

			// UTF-8 Base64 is used, with '/' swapped for '-' so a value stays one path segment.
			// Other Base64 characters such as '+' and '=' are left as they are.
			var titlee = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(title)).Replace('/', '-');
			var desce = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(description)).Replace('/', '-');
			var imgse = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(image)).Replace('/', '-');
			var linke = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(link)).Replace('/', '-');
			
			// For namespace "mygame" and action "cook", the query is "/me/mygame:cook".
			Query = "/me/" + fbAppNamespace + ":" + ogAction;
			Dictionary<string, string> queryValue = new Dictionary<string, string>();
			queryValue.Add("fb_appid", fbAppId);
			queryValue.Add("namespace", fbAppNamespace);
			queryValue.Add("action", ogAction);
			queryValue.Add("object", ogObject);
			queryValue.Add("title", titlee);
			queryValue.Add("desc", desce);
			queryValue.Add("link", linke);
			queryValue.Add("img", imgse);
			queryValue.Add("locale", locale);
			// The friend fields are added only when a friend id is given.
			if(friendFbid != null)
			{
				queryValue.Add("profile_id", friendFbid);
				queryValue.Add("lastname", friendFbid);
				queryValue.Add("firstname", friendFbid);
			}
			
			var url = "http://game.example/services/facebook/action";
			
			foreach(var kv in queryValue)
			{
				url = url + "/" + kv.Key + "/" + kv.Value;
			}
			
			Debug.Log(url);
			
			// The object name is the field key and the built URL its value, e.g. ogObject "dish"
			// gives {"dish": url}.
			FormData = new Dictionary<string, string>();
			FormData.Add(ogObject, url);
			
			if(isExplicit)
			{
				FormData.Add("fb:explicitly_shared", "true");
			}

			if(friendFbid != null)
			{
				FormData.Add("fb:profile_id", friendFbid);
			}
			
			Callback = callback;
			Method = HttpMethod.POST;
		}

		public bool IsExplicit { get; protected set; }
	}
}
