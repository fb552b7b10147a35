/*
 * Declares a parameterless void LogoutDelegate and a Facebook adapter contract in which each
 * operation takes its own data object, deep links arrive through a Facebook callback, and session
 * state is exposed as settable properties.
 */
namespace Branono.Services
{
	public delegate void LogoutDelegate();

	public interface IFacebookAdapter
	{
		void Init( FacebookInitData data );
		void Login( FacebookLoginData data );
		void Logout( FacebookLogoutData data );
		void Api( FacebookApiData data );
		void Feed( FacebookFeedData data );
		void AppRequest( FacebookAppRequestData data );
		void Payment( FacebookPaymentData data );
		void GetDeepLink( Facebook.FacebookDelegate callback );

		string UserId{ get; set; }
		string AccessToken{ get; set; }
		bool IsLoggedIn{ get; set; }
		bool IsInitialized{ get; set; }
		string Name{ get; set; }
		object ComponentGameObject{ get; set; }
	}
}
