// Stand-in for the Insights analytics tracker and its server: it records the events it is sent.
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

namespace Branono
{
	public class InsightsTracker : IInsightsTracker
	{
		public readonly List<KeyValuePair<long, JSONObject>> Events = new List<KeyValuePair<long, JSONObject>>();

		public Coroutine WWWCoroutine { get; set; }

		public void Initialize(string userID = "")
		{
		}

		public void TrackEvent(int eventID, JSONObject data = null, int timestamp = -1)
		{
			TrackEvent((long)eventID, data, timestamp);
		}

		public void TrackEvent(long eventID, JSONObject data = null, int timestamp = -1)
		{
			Events.Add(new KeyValuePair<long, JSONObject>(eventID, data));
		}

		public void SendEvent()
		{
		}
	}
}
