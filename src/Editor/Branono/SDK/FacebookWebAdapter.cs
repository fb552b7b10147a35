/*
 * Bridges Facebook requests from the Unity player to page JavaScript through
 * Application.ExternalCall. Each request method calls a "facebook.*" script function with its
 * arguments, the name of the GameObject held in ComponentGameObject, the name of the method the
 * script should call back on that object, and a string key. AddFacebookData produces that key and
 * stores the request object under it. When a response comes back carrying the key as
 * "facebookDataId", GetFacebookData finds the original request and RemoveFacebookData drops it.
 * ComponentGameObject must hold a GameObject before any request, because every call casts it and
 * reads its name.
 */
namespace Branono.Services
{
	using Facebook;
	using Boomlagoon.JSON;
	using System.Collections.Generic;
	using UnityEngine;

	public class FacebookWebAdapter : IFacebookAdapter
	{
		/// <summary>
		/// Source of request keys. It advances on every request, so keys are not reused within one
		/// adapter instance.
		/// </summary>
		private int currentFacebookDataId = 0;
		private Dictionary<string, IFacebookData> facebookDatas = new Dictionary<string, IFacebookData>();
		
		public FacebookWebAdapter()
		{
			Debug.Log("Facebook created with FacebookWebAdapter.");
			
			IsInitialized = false;
		}
		
		/// <summary>
		/// Returns the counter value before the increment as text, e.g. "0" and then "1". A null
		/// request still uses up a key but stores nothing, so a lookup for that key finds no data.
		/// </summary>
		private string AddFacebookData(IFacebookData data)
		{		
			string key = (currentFacebookDataId++).ToString();
			if(data != null)
			{
				facebookDatas.Add(key, data);
			}
			return key;
		}
		
		public void Init(FacebookInitData data)
		{
			Application.ExternalCall("facebook.init", 
				FBSettings.AppId,
				(ComponentGameObject as GameObject).name,
				"InitCallback",
				AddFacebookData(data)
			);
		}
		
		public void Login(FacebookLoginData data)
		{				
			Application.ExternalCall("facebook.login", 
				data.Scope,
				(ComponentGameObject as GameObject).name,
				"LoginCallback",
				AddFacebookData(data)
			);		
		}
		
		public void Logout(FacebookLogoutData data)
		{
			Application.ExternalCall("facebook.logout", 
				(ComponentGameObject as GameObject).name,
				"LogoutCallback",
				AddFacebookData(data)
			);
		}
		
		public void Api(FacebookApiData data)
		{
			// Any method other than GET is sent as "POST", and the form fields travel as
			// serialized JSON text.
			Application.ExternalCall("facebook.api", 
				data.Query, 
				data.Method == HttpMethod.GET ? "GET" : "POST",
				data.FormDataJson.ToString(),
				(ComponentGameObject as GameObject).name, 
				"ApiCallback",
				AddFacebookData(data)
			);
		}
		
		public void Feed(FacebookFeedData data)
		{
		}
		
		public void AppRequest(FacebookAppRequestData data)
		{			
			// Builds the argument object for the "apprequests" dialog, which is passed to
			// facebook.ui as JSON text.
			JSONObject appRequestData = new JSONObject();
			appRequestData["method"] = "apprequests";
			appRequestData["message"] = data.Message;
			appRequestData["title"] = data.Title;
			
			// Recipients are comma-joined, e.g. {"12","34"} becomes "12,34". The field is left out
			// when the array is null or empty.
			if(data.To != null && data.To.Length > 0)
			{
				appRequestData["to"] = string.Join(",", data.To);
			}
			
			// The action fields are added only when both ActionType and ObjectId are set. Any
			// other ActionType value still adds object_id but no action_type.
			if(data.ActionType != null && data.ObjectId != null)
			{				
				if(data.ActionType == OGActionType.AskFor)
				{
					appRequestData["action_type"] = "askfor";
				}
				else if(data.ActionType == OGActionType.Send)
				{
					appRequestData["action_type"] = "send";
				}
				appRequestData["object_id"] = data.ObjectId;
			}

			Application.ExternalCall("facebook.ui",
				appRequestData.ToString(),
				(ComponentGameObject as GameObject).name,
				"AppRequestCallback",
				AddFacebookData(data)
			);	
		}		
		
		public void Payment(FacebookPaymentData data)
		{
			JSONObject paymentData = new JSONObject();
			
			paymentData["method"] = "pay";
			paymentData["action"] = "purchaseitem";
			// A product id such as "coins.pack1" becomes "{AppCenterUrl}/og/product/coins-pack1".
			paymentData["product"] = string.Format("{0}/og/product/{1}", Config.Instance.AppCenterUrl, data.ProductId.Replace(".", "-"));
			// Cast to double because the JSON object stores numbers as doubles.
			paymentData["quantity"] = (double)data.Quantity;
			paymentData["request_id"] = data.RequestId;
			
			Application.ExternalCall("facebook.ui",
				paymentData.ToString(), 
				(ComponentGameObject as GameObject).name, 
				"PaymentCallback",
				AddFacebookData(data)
			);
		}
		
		
		
		public void GetDeepLink(FacebookDelegate callback)
		{
		}
		
		public string UserId { get; set; }
		public string AccessToken { get; set; }
		public bool IsLoggedIn { get; set; }
		public bool IsInitialized { get; set; }
		public string Name { get; set; }
		public object ComponentGameObject { get; set; }
		
		

		
		// Javascript CallBacks

		public T GetFacebookData<T>(JSONObject jsonResponse) where T : class, IFacebookData
		{
			// Returns null when the response is null, has no "facebookDataId", names an unknown
			// key, or holds an object of another type. The entry stays stored until
			// RemoveFacebookData is called.
			IFacebookData data = null;
			if(jsonResponse != null && jsonResponse.ContainsKey("facebookDataId"))
			{
				string id = jsonResponse["facebookDataId"].Str;
				facebookDatas.TryGetValue(id, out data);
			}			
			return data as T;
		}

		public void RemoveFacebookData(JSONObject jsonResponse)
		{
			// Does nothing when the id is absent or already removed.
			if(jsonResponse != null && jsonResponse.ContainsKey("facebookDataId"))
			{
				string id = jsonResponse["facebookDataId"].Str;
				facebookDatas.Remove(id);
			}
		}
	}
}
