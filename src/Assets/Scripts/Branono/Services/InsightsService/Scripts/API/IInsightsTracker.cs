/*
 * Initializes with an optional user ID, tracks integer-ID events with optional JSON data and
 * timestamp, sends them, and holds a coroutine.
 */
using UnityEngine;
using Boomlagoon.JSON;

namespace Branono{
	public interface IInsightsTracker
	{
		Coroutine WWWCoroutine{
			get;set;
		}
		
		void Initialize(string userID="");
		void TrackEvent(int eventID, JSONObject data=null, int timestamp = -1);
		void SendEvent();
	}
}
