/*
 * Implements IFacebookAdapter by forwarding each call to the static FB class of the Facebook SDK,
 * unpacking the fields of the matching data object into FB's positional arguments. All session
 * state stays inside FB. UserId, AccessToken, IsLoggedIn and IsInitialized read FB directly, and
 * their setters discard whatever is assigned.
 */
namespace Branono.Services
{
	using UnityEngine;
	using Facebook;
	
	public class FacebookMobileAdapter : IFacebookAdapter
	{
		public FacebookMobileAdapter()
		{
			Debug.Log("Facebook created with FacebookMobileAdapter.");
		}
		
		public void Init(FacebookInitData data)
		{
			FB.Init(data.OnInitComplete);			
			// The IsInitialized setter ignores this value, so the property keeps reporting
			// FB.IsInitialized.
			IsInitialized = true;
		}
		
		public void Login(FacebookLoginData data)
		{
			FB.Login(data.Scope, data.Callback);			
		}
		
		/// <summary>
		/// The data argument is optional. If it is supplied with a callback, that callback runs
		/// right after FB.Logout returns, not from any SDK event.
		/// </summary>
		public void Logout(FacebookLogoutData data = null)
		{			
			FB.Logout();
			
			if(data != null && data.Callback != null)
			{
				data.Callback();
			}
		}

		public void Api(FacebookApiData data)
		{
			FB.API(data.Query, data.Method, data.Callback, data.FormData);
		}

		public void Feed(FacebookFeedData data)
		{
			// The arguments follow FB.Feed's parameter order, so the order of these lines must
			// match it.
			FB.Feed(
				data.To, 
				data.LinkUrl, 
				data.LinkName, 
				data.LinkCaption, 
				data.LinkDescription, 
				data.Picture, 
				data.MediaSource, 
				data.ActionName, 
				data.ActionLink, 
				data.Reference, 
				data.Properties, 
				data.Callback
			);
		}

		public void AppRequest(FacebookAppRequestData data)
		{
			FB.AppRequest(
				data.Message,
				data.To,
				data.Filters,
				data.ExcludeIds,
				data.MaxRecipients,
				data.Data,
				data.Title,
				data.Callback
			);
		}
		
		public void Payment(FacebookPaymentData data)
		{
		}
		
		public void GetDeepLink(FacebookDelegate callback)
		{
			FB.GetDeepLink(callback);
		}				
		
		
		/// <summary>
		/// These setters do nothing, so code that assigns these properties through the adapter
		/// interface does not change what they return.
		/// </summary>
		public string UserId { get { return FB.UserId; } set {} }
		public string AccessToken { get { return FB.AccessToken; } set {} }
		public bool IsLoggedIn { get { return FB.IsLoggedIn; } set {} }
		public bool IsInitialized { get { return FB.IsInitialized; } set {} }
		public string Name { get; set; }
		public object ComponentGameObject { get; set; }
	}
}
