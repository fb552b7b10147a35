/*
 * Holds device and platform details as properties with protected setters, plus string constants
 * naming each operating system family. Awake fills them from Unity's SystemInfo, Screen and
 * Application.platform. Platform subclasses override Awake, call this one first and then replace
 * values with native ones. On Android and iOS the OS version is cut out of
 * SystemInfo.operatingSystem with a regex; on the other platforms it stays "unknown". Web players
 * and unlisted platforms are reported as online on WIFI with every reachability flag true, without
 * any check.
 */
namespace Branono
{
	using UnityEngine;
	using System;
	using System.Text.RegularExpressions;
	
	public class DeviceInfosBase : MonoBehaviour
	{
		/// <summary>
		/// Matches "OS " followed by dotted digits. For example, "Android OS 10 / API-29" yields
		/// the match "OS 10". Both platforms use the same pattern.
		/// </summary>
		protected const string ANDROID_VERSION_REGEXP = @"OS \d+(\.\d+)*";
		protected const string IOS_VERSION_REGEXP = @"OS \d+(\.\d+)*";
		
		public const string OS_ANDROID = "android";
		public const string OS_IOS = "ios";
		public const string OS_WINDOWS = "windows";
		public const string OS_MAC = "mac";
		public const string OS_LINUX = "linux";
		public const string OS_WEB = "web";
		public const string OS_OTHER = "other";

		protected bool _debug = false;		

		public enum ConnectionType {NONE, WIFI, WWAN, UNKNOWN}
		
		protected virtual void Awake()
		{
			// These are placeholders that the Android and iPhone subclasses overwrite after
			// calling this method.
			UserAgent = "unkkown";
			Locale = "en_US";
			
			DeviceID = SystemInfo.deviceUniqueIdentifier;
			DeviceModel = SystemInfo.deviceModel;
			// Built as width, "x", height from the current screen resolution; a 1920 by 1080
			// screen gives "1920x1080".
			DeviceResolution = Screen.currentResolution.width + "x" + Screen.currentResolution.height;
			
			DeviceConnectionType = ConnectionType.UNKNOWN;
			CanReachBranono = false;
			CanReachFacebook = false;
			CanReachGoogle = false;
			
			IsDeviceJailbroken = false;

            OperatingSystemFull = SystemInfo.operatingSystem;
            OperatingSystemVersion = "unknown";

		    switch(Application.platform)
		    {
		        case RuntimePlatform.Android:
					OperatingSystem = DeviceInfosBase.OS_ANDROID;
					var androidMatch = Regex.Match(OperatingSystemFull, ANDROID_VERSION_REGEXP);
		            // Splitting the match on the space and taking the second part drops the "OS"
		            // prefix, so "OS 7.1.2" becomes "7.1.2". This relies on the regex matching.
		            // With no match, Value is empty, Split returns a single element, and index 1
		            // throws.
		            OperatingSystemVersion = androidMatch.Value.Split(' ')[1];
		        break;
		        case RuntimePlatform.IPhonePlayer:
					OperatingSystem = DeviceInfosBase.OS_IOS;
					var iosMatch = Regex.Match(OperatingSystemFull, IOS_VERSION_REGEXP);
		            OperatingSystemVersion = iosMatch.Value.Split(' ')[1];
		        break;
		        case RuntimePlatform.WindowsPlayer:
					OperatingSystem = DeviceInfosBase.OS_WINDOWS;
		        break;
		        case RuntimePlatform.OSXPlayer:
					OperatingSystem = DeviceInfosBase.OS_MAC;
		        break;
		        case RuntimePlatform.LinuxPlayer:
					OperatingSystem = DeviceInfosBase.OS_LINUX;
		        break;
		        // The three web player targets share one branch.
		        case RuntimePlatform.FlashPlayer:
		        case RuntimePlatform.OSXWebPlayer:
		        case RuntimePlatform.WindowsWebPlayer:
					OperatingSystem = DeviceInfosBase.OS_WEB;
			
					DeviceConnectionType = ConnectionType.WIFI;
					CanReachBranono = true;
					CanReachFacebook = true;
					CanReachGoogle = true;
		        break;
		        // Editor platforms and any platform not listed above land here and are labelled
		        // "other".
		        default:
					DeviceConnectionType = ConnectionType.WIFI;
					CanReachBranono = true;
					CanReachFacebook = true;
					CanReachGoogle = true;

		            OperatingSystem = DeviceInfosBase.OS_OTHER;
		        break;
		    }
		}


		public string UserAgent { get; protected set; }
		public string Locale { get; protected set; }
		
		public string OperatingSystemFull { get; protected set; }
		public string OperatingSystem { get; protected set; }
		public string OperatingSystemVersion { get; protected set; }
		
		public string DeviceID { get; protected set; }
		public string DeviceModel { get; protected set; }
		public string DeviceResolution { get; protected set; }

		public ConnectionType DeviceConnectionType { get; protected set; }
		public bool CanReachBranono { get; protected set; }
		public bool CanReachFacebook { get; protected set; }
		public bool CanReachGoogle { get; protected set; }
		
		public bool IsDeviceJailbroken { get; protected set; }
		
		
		public void EnableDebugMode() 
		{
			_debug = true;
		}
		
		/// <summary>
		/// Empty hooks. Only subclasses that override them do any work; the iPhone subclass does
		/// not override them.
		/// </summary>
		public virtual void CheckConnectionStatus() {}
		public virtual void CheckInstallReferrer() {}
	}
}
