// Stand-in for the AdColony SDK and its AdColonyConfig: no rewarded video is available unless a test or the GAME_VIDEO_AVAILABLE setting says so.
using System;
using System.Collections.Generic;

public class AdColony
{
	public delegate void AdColonyAdAvailabilityChangeDelegate(bool available, string zoneId);
	public delegate void AdColonyV4VCResultDelegate(bool success, string name, int amount);

	public static AdColonyAdAvailabilityChangeDelegate OnAdAvailabilityChange;
	public static AdColonyV4VCResultDelegate OnV4VCResult;

	public static bool VideoAvailable = Environment.GetEnvironmentVariable("GAME_VIDEO_AVAILABLE") == "1";
	public static readonly List<string> Shown = new List<string>();

	static readonly List<string> zones = new List<string>();

	public static void Configure(string version, string appId, string[] zoneIds)
	{
		zones.AddRange(zoneIds);
		foreach (string zoneId in zoneIds)
		{
			if (OnAdAvailabilityChange != null)
			{
				OnAdAvailabilityChange(IsV4VCAvailable(zoneId), zoneId);
			}
		}
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return VideoAvailable && zones.Contains(zoneId);
	}

	/// <summary>
	/// Calls OnV4VCResult at once with amount 1 or 0, whereas the SDK first plays the video and
	/// reports when it ends.
	/// </summary>
	public static void ShowV4VC(bool popup, string zoneId)
	{
		bool shown = IsV4VCAvailable(zoneId);
		if (shown)
		{
			Shown.Add(zoneId);
		}
		if (OnV4VCResult != null)
		{
			OnV4VCResult(shown, zoneId, shown ? 1 : 0);
		}
	}
}

public static class AdColonyConfig
{
	public static string GetVersion() { return "version:1.0,store:google"; }
	public static string GetAppId() { return "app0000000000000000"; }
	public static string GetZoneId() { return "vz0000000000000000"; }
}
