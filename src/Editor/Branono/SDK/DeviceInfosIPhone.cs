/*
 * Supplies device information on iOS through native functions linked into the player. After the
 * base Awake sets defaults, Awake reads the locale, user agent and jailbreak flag.
 * ConnectionStatusChanged then reads a connection-type string and a reachability bitmask.
 */
namespace Branono
{
	using UnityEngine;
	using System.Runtime.InteropServices;
	
	public class DeviceInfosIPhone : DeviceInfosBase
	{
		/// <summary>
		/// The "__Internal" library name binds these to functions compiled into the iOS app itself
		/// rather than to a separate library.
		/// </summary>
		[DllImport ("__Internal")]
		private static extern string ALUDeviceInfos_GetUserAgent();

		//return the locale of the device (ie: fr_FR)
		[DllImport ("__Internal")]
		private static extern string ALUDeviceInfos_GetLocale();
		
		//return the connection type of the device
		[DllImport ("__Internal")]
		private static extern string ALUDeviceInfos_GetConnectionType();
		
		//return the connection status of the device
		[DllImport ("__Internal")]
		private static extern int ALUDeviceInfos_GetConnectionStatus();		
		
		//return true if device is jailbroken
		[DllImport ("__Internal")]
		private static extern bool ALUDeviceInfos_IsDeviceJailbroken();
		
		protected override void Awake()
		{
			base.Awake();
			Locale = ALUDeviceInfos_GetLocale();
			UserAgent = ALUDeviceInfos_GetUserAgent();
			
			IsDeviceJailbroken = ALUDeviceInfos_IsDeviceJailbroken();
			
			ConnectionStatusChanged();
		}
		
		private void ConnectionStatusChanged()
		{	
			string type = ALUDeviceInfos_GetConnectionType();

			// Only these four strings are recognised; any other value leaves the previous
			// DeviceConnectionType unchanged.
			switch(type)
			{
			    case "wifi":
			        DeviceConnectionType = ConnectionType.WIFI; break;
			    case "wwan":
			        DeviceConnectionType = ConnectionType.WWAN; break;
			    case "unknown":
			        DeviceConnectionType = ConnectionType.UNKNOWN; break;
			    case "none":
			        DeviceConnectionType = ConnectionType.NONE; break;
			}

			// Each service is one bit: 1 for Branono, 2 for Facebook, 4 for Google. For example,
			// status 5 (binary 101) marks Branono and Google reachable and Facebook not.
			int status = ALUDeviceInfos_GetConnectionStatus();
			
			CanReachBranono = ( status & 1 ) == 1;
			CanReachFacebook = ( status & 2 ) == 2;
			CanReachGoogle = ( status & 4 ) == 4;
		}
	}
}
