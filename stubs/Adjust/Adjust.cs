// Stand-in for the Adjust SDK: it records the events it is sent.
using System.Collections.Generic;

public class Adjust
{
	public static readonly List<string> Tracked = new List<string>();

	public static void trackEvent(string eventToken, Dictionary<string, string> parameters)
	{
		Tracked.Add(eventToken);
	}
}
