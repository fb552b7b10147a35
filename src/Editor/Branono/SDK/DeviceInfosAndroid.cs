/*
 * Supplies device information on Android. After the base Awake fills in defaults, it creates a
 * Java DeviceInfos object through Unity's JNI bridge and replaces the locale, user agent and
 * connection type with values that object returns. The Java side reports the connection type as an
 * integer code, which CheckConnection maps onto the shared ConnectionType enum.
 */
namespace Branono
{
	using UnityEngine;
	
	public class DeviceInfosAndroid : DeviceInfosBase
	{
		private AndroidJavaObject _deviceInfos;

		
		protected override void Awake()
		{	
			// The base Awake must run first. It writes placeholder values, and the Java calls
			// below then overwrite them; in the reverse order the placeholders would win.
			base.Awake();
			_deviceInfos = new AndroidJavaObject("com.branono.services.deviceinfos.DeviceInfos", new object[0]);
						
			Locale = _deviceInfos.Call<string>("getLocale");
			UserAgent = _deviceInfos.Call<string>("getUserAgent");
			
			CheckConnection();
		}


		public override void CheckConnectionStatus()
		{
			CheckConnection();
		}
		
		public override void CheckInstallReferrer()
		{
			_deviceInfos.Call<int>("checkInstallReferrer");
		}
		
		private void CheckConnection()
		{
			var type = _deviceInfos.Call<int>("getConnectionType");
			
			// Codes 3, 2, 1 and 0 map to WIFI, WWAN, UNKNOWN and NONE. Any other code leaves
			// DeviceConnectionType as it was, which on the first call is the UNKNOWN set by the
			// base Awake.
			switch(type)
			{
			    case 3:
			        DeviceConnectionType = ConnectionType.WIFI; break;
			    case 2:
			        DeviceConnectionType = ConnectionType.WWAN; break;
			    case 1:
			        DeviceConnectionType = ConnectionType.UNKNOWN; break;
			    case 0:
			        DeviceConnectionType = ConnectionType.NONE; break;
			}
		}
		
		private void UpdateReachabilityStatus()
		{
			CanReachBranono = _deviceInfos.Call<bool>("isBranonoReachable");
			CanReachFacebook = _deviceInfos.Call<bool>("isFacebookReachable");
			CanReachGoogle = _deviceInfos.Call<bool>("isGoogleReachable");
		}
		
		private void UpdateUserAgent()
		{
			UserAgent = _deviceInfos.Call<string>("getUserAgent");
		}
	}
}
