/*
 * A MonoBehaviour that implements IFacebookAdapter by handing every call and property to an inner
 * adapter, which Awake sets to a FacebookMobileAdapter. The private callbacks each take a JSON
 * string and parse it. They fetch the request data stored for that response from a
 * FacebookWebAdapter and tell it to remove that entry. They then update login state from the
 * "response" object and invoke the stored callback with an FBResult. Because of the cast, these
 * callbacks need the inner adapter to be a FacebookWebAdapter.
 */
namespace Branono.Services
{
	using UnityEngine;
	using Boomlagoon.JSON;
	using Facebook;

	public class FacebookService : MonoBehaviour, IFacebookAdapter
	{		
		/// <summary>
		/// The initializer creates one adapter and Awake creates another, so after Awake the field
		/// holds the instance made there.
		/// </summary>
		protected IFacebookAdapter facebook = new FacebookMobileAdapter();

		public FacebookService()
		{
			
		}
		
		void Awake() 
		{
			facebook = new FacebookMobileAdapter();
		}
		
		public void Init(FacebookInitData data)
		{
			facebook.Init(data);
		}
		
		public void Login(FacebookLoginData data)
		{
			facebook.Login(data);
		}
		
		public void Logout(FacebookLogoutData data)
		{
			facebook.Logout(data);
		}
		
		public void Api(FacebookApiData data)
		{
			facebook.Api(data);
		}
		
		public void Feed(FacebookFeedData data)
		{
		}
		
		public void AppRequest(FacebookAppRequestData data)
		{
			facebook.AppRequest(data);
		}
		
		public void GetDeepLink(FacebookDelegate callback)
		{
			facebook.GetDeepLink(callback);
		}
		
		
		public void Payment(FacebookPaymentData data)
		{
			facebook.Payment(data);
		}
		
		
		/// <summary>
		/// These setters pass through to the inner adapter. With a FacebookMobileAdapter they are
		/// discarded, so the assignments in the callbacks below only take effect on an adapter that
		/// stores them.
		/// </summary>
		public string UserId
		{
			get { return facebook.UserId; }
			set { facebook.UserId = value; }
		}
		
		public string AccessToken
		{
			get { return facebook.AccessToken; }
			set { facebook.AccessToken = value; }
		}
		
		public bool IsLoggedIn
		{
			get { return facebook.IsLoggedIn; }
			set { facebook.IsLoggedIn = value; }
		}
		
		public bool IsInitialized
		{
			get { return facebook.IsInitialized; }
			set { facebook.IsInitialized = value; }
		}
		
		public string Name { get; set; }
		public object ComponentGameObject { get; set; }

		/// <summary>
		/// Marks the SDK initialized and syncs login state from the response. It then runs the
		/// stored OnInitComplete callback, if one was saved with the request.
		/// </summary>
		private void InitCallback(string response)
		{	
			JSONObject jsonResponse = JSONObject.Parse(response);
			// The "as" cast yields null when the inner adapter is not a FacebookWebAdapter, and
			// calling a method on that null throws.
			FacebookInitData initData = (facebook as FacebookWebAdapter).GetFacebookData<FacebookInitData>(jsonResponse);
			
			this.facebook.IsInitialized = true;		
			
			(facebook as FacebookWebAdapter).RemoveFacebookData(jsonResponse);

			// The expected shape is {"response":{"status":..., "authResponse":{"accessToken":...,
			// "userID":...}}}. Only "connected" and "not_authorized" change state; any other
			// status, or a missing "response", leaves the current login state as it is.
			if(jsonResponse.ContainsKey("response"))
			{
				JSONObject r = jsonResponse.GetObject("response");
				
				string status = r.GetString("status");
				
				if(status == "connected")
				{
					Debug.Log("connected");
					
					IsLoggedIn = true;
					
					JSONObject ar = r.GetObject("authResponse");
					AccessToken = ar.GetString("accessToken");
					UserId = ar.GetString("userID");
				}
				else if (status == "not_authorized")
				{
					Debug.Log("not_authorized");

					IsLoggedIn = false;
					AccessToken = null;
					UserId = null;
				}
			}

			if(initData != null && initData.OnInitComplete != null)
			{
				initData.OnInitComplete();
			}
		}
		
		/// <summary>
		/// Applies the same login-state update as InitCallback, but without touching IsInitialized.
		/// It then reports the resulting state rather than the raw response.
		/// </summary>
		private void LoginCallback(string response)
		{
			Debug.Log("FB Login Callback Response received");

			JSONObject jsonResponse = JSONObject.Parse(response);			
			FacebookLoginData loginData = (facebook as FacebookWebAdapter).GetFacebookData<FacebookLoginData>(jsonResponse);
			(facebook as FacebookWebAdapter).RemoveFacebookData(jsonResponse);
			
			if(jsonResponse.ContainsKey("response"))
			{
				JSONObject r = jsonResponse.GetObject("response");
				
				string status = r.GetString("status");
				
				if(status == "connected")
				{
					Debug.Log("connected");
					
					IsLoggedIn = true;
					
					JSONObject ar = r.GetObject("authResponse");
					AccessToken = ar.GetString("accessToken");
					UserId = ar.GetString("userID");
				}
				else if (status == "not_authorized")
				{
					Debug.Log("not_authorized");

					IsLoggedIn = false;
					AccessToken = null;
					UserId = null;
				}
			}

			if(loginData != null && loginData.Callback != null)
			{
				// The callback receives a JSON object with is_logged_in, user_id and access_token,
				// built from the properties just updated. The error text is null.
				JSONObject loginResponse = new JSONObject();
				loginResponse["is_logged_in"] = IsLoggedIn;
				loginResponse["user_id"] = UserId;
				loginResponse["access_token"] = AccessToken;
				
				FBResult result = new FBResult(loginResponse.ToString(), null);
				
				loginData.Callback(result);
			}
		}
		
		private void LogoutCallback(string response)
		{
			// Login state is cleared before the response is even parsed, whatever it contains.
			IsLoggedIn = false;
			AccessToken = null;
			UserId = null;

			JSONObject jsonResponse = JSONObject.Parse(response);
			FacebookLogoutData logoutData = (facebook as FacebookWebAdapter).GetFacebookData<FacebookLogoutData>(jsonResponse);
			(facebook as FacebookWebAdapter).RemoveFacebookData(jsonResponse);

			if(logoutData != null && logoutData.Callback != null)
			{
				logoutData.Callback();
			}
		}
		
		/// <summary>
		/// The "type" field picks how "response" is read: "object" reads a JSON object, and
		/// anything else reads an array. Without a "response" key, both the result and the error
		/// passed to the callback are null.
		/// </summary>
		private void ApiCallback(string response)
		{
			JSONObject jsonResponse = JSONObject.Parse(response);
			FacebookApiData apiData = (facebook as FacebookWebAdapter).GetFacebookData<FacebookApiData>(jsonResponse);
			(facebook as FacebookWebAdapter).RemoveFacebookData(jsonResponse);

			string res = null;
			string err = null;

			JSONObject jsonObject = null;
			JSONArray jsonArray = null;

			if(jsonResponse.ContainsKey("response"))
			{
				if(jsonResponse.GetString("type") == "object")
				{
					jsonObject = jsonResponse.GetObject("response");
				}
				else
				{
					jsonArray = jsonResponse.GetArray("response");
				}

				if(jsonObject != null)
				{
					if(jsonObject.ContainsKey("error"))
					{
						// An error only sets the error text; res below still receives the whole
						// object, so the callback sees both.
						err = jsonObject.GetString("error");
					}
					
					res = jsonObject.ToString();
				}

				if(jsonArray != null)
				{
					// Array responses set the error to an empty string rather than null.
					err = string.Empty;
					res = jsonArray.ToString();
				}
			}
			
			if(apiData != null && apiData.Callback != null)
			{
				apiData.Callback(new FBResult(res, err));
			}
		}

		/// <summary>
		/// Reports a purchase outcome keyed by the product id saved with the request. A "completed"
		/// status fills the result with {"productId", "status"}. An "error_message" fills the error
		/// with {"productId", "error"}. Both can be set at once, and both stay null when neither
		/// key is present.
		/// </summary>
		private void PaymentCallback(string response)
		{
			Debug.Log(string.Format("Payment Callback :\n{0}", response));

			JSONObject jsonResponse = JSONObject.Parse(response);
			FacebookPaymentData paymentData = (facebook as FacebookWebAdapter).GetFacebookData<FacebookPaymentData>(jsonResponse);
			(facebook as FacebookWebAdapter).RemoveFacebookData(jsonResponse);

			string res = null;
			string err = null;

			// paymentData is checked here because both result objects read its ProductId.
			if(paymentData != null && jsonResponse.ContainsKey("response"))
			{
				JSONObject r = jsonResponse.GetObject("response");
				
				if(r.ContainsKey("status") && r.GetString("status") == "completed")
				{
					JSONObject o = new JSONObject();
					o["productId"] = paymentData.ProductId;
					o["status"] = "completed";
					
					res = o.ToString();
				}
				
				if(r.ContainsKey("error_message"))
				{
					JSONObject o = new JSONObject();
					o["productId"] = paymentData.ProductId;
					o["error"] = r.GetString("error_message");
					
					err = o.ToString();
				}
			}

			if(paymentData != null && paymentData.Callback != null)
			{
				paymentData.Callback(new FBResult(res, err));
			}
		}
	}
}
