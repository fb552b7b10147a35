/*
 * Pairs the permission scope string sent to the login call with the callback kept for the script's
 * login response.
 */
namespace Branono.Services
{
	using Facebook;

	public class FacebookLoginData : IFacebookData
	{		
		protected string scope;
		protected FacebookDelegate callback;
		
		public FacebookLoginData() {}
		public FacebookLoginData(string scope, FacebookDelegate callback)
		{
			Scope = scope;
			Callback = callback;
		}
		
		public string Scope
		{
			get { return scope; }
			set { scope = value; }
		}
		
		public FacebookDelegate Callback
		{
			get { return callback; }
			set { callback = value; }
		}
	}
}
