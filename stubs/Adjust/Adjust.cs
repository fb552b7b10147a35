// Stand-in for the Adjust SDK: it accepts the events it is sent and sends nothing.
using System.Collections.Generic;

public class Adjust
{
	public static void trackEvent(string eventToken, Dictionary<string, string> parameters)
	{
	}
}
