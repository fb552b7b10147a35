/*
 * Carries the delegate to run when initialization completes, kept by the adapter until the
 * script's init callback answers.
 */
namespace Branono.Services
{
	using Facebook;

	public class FacebookInitData : IFacebookData
	{		
		protected InitDelegate onInitComplete;
		
		public FacebookInitData() {}
		public FacebookInitData(InitDelegate initComplete)
		{
			OnInitComplete = initComplete;
		}
		
		public InitDelegate OnInitComplete
		{
			get { return onInitComplete; }
			set { onInitComplete = value; }
		}
	}
}
