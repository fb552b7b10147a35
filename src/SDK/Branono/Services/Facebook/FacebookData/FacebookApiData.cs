/*
 * Describes a Graph API request: a query path, a GET or POST method, a callback, and optional
 * string form fields. FormDataJson converts those fields between the dictionary and a JSON object,
 * which the web adapter serializes into its call.
 */
namespace Branono.Services
{
	using System.Collections.Generic;
	using Boomlagoon.JSON;
	using Facebook;
	
	public class FacebookApiData : IFacebookData
	{
		/// <summary>
		/// Lets subclasses such as FacebookOpenGraphData fill the properties themselves.
		/// </summary>
		protected FacebookApiData() {}
	
		public FacebookApiData(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
		{
			Query = query;
			Method = method;
			Callback = callback;
			FormData = formData;			
		}
		
		public string Query { get; set; }
		public HttpMethod Method { get; set; }
		public FacebookDelegate Callback { get; set; }
		public Dictionary<string, string> FormData { get; set; }
		
		public JSONObject FormDataJson
		{
			get
			{
				// Builds a new object on every read, so changes to the returned JSON do not reach
				// FormData. A null FormData yields an empty object.
				JSONObject json = new JSONObject();
				if(FormData == null)
				{
					return json;
				}
				
				foreach(KeyValuePair<string, string> kvp in FormData)
				{
					json[kvp.Key] = kvp.Value;
				}
				return json;
			}
			set
			{
				// A null value leaves FormData unchanged. Otherwise every existing entry is
				// replaced by each JSON value's Str text.
				if(value == null)
				{
					return;
				}
				
				if(FormData == null)
				{
					FormData = new Dictionary<string, string>();
				}
				
				FormData.Clear();
				foreach(KeyValuePair<string, JSONValue> kvp in value)
				{
					FormData.Add(kvp.Key, kvp.Value.Str);
				}
			}
		}
	}
}
