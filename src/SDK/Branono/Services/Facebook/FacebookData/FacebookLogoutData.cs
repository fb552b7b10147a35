/*
 * Holds the callback to run after logout; it can only be set through the constructor.
 */
namespace Branono.Services
{

	

	public class FacebookLogoutData : IFacebookData
	{
		public FacebookLogoutData(LogoutDelegate callback)
		{
			Callback = callback;	
		}
		
		public LogoutDelegate Callback { get; private set; }
	}
}
