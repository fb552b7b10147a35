// Stand-in for the Parse push and local notification services behind INotificationService: it records what it is sent.
using System.Collections.Generic;

namespace Branono
{
	public class NotificationService : INotificationService
	{
		public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
		public readonly List<string> Channels = new List<string>();
		public readonly List<string> Sent = new List<string>();
		public readonly Dictionary<int, string> Scheduled = new Dictionary<int, string>();

		public int Saves { get; private set; }

		public void SetString(string paramName, string paramValue)
		{
			Values[paramName] = paramValue;
		}

		public void SetInteger(string paramName, int paramValue)
		{
			Values[paramName] = paramValue;
		}

		public void SetDate(string paramName, double paramTimestamp)
		{
			Values[paramName] = paramTimestamp;
		}

		public void SubscribeChannel(string paramName)
		{
			Channels.Add(paramName);
		}

		public void SendNotificationWhereStringParamEqualsTo(string paramName, string paramValue, string paramMessage, string paramUtm)
		{
			Sent.Add(paramName + "=" + paramValue + ": " + paramMessage);
		}

		public void Save()
		{
			Saves++;
		}

		public void ScheduleLocalNotification(int paramNotificationId, string paramTitle, string paramMessage, string paramUtm, double paramTimestamp, int paramRecurrence)
		{
			Scheduled[paramNotificationId] = paramMessage;
		}

		public void ScheduleBadgeNumberUpdate(int paramNotificationId, int paramValue, double paramTimestamp, int paramRecurrence)
		{
			Scheduled[paramNotificationId] = "badge " + paramValue;
		}

		public void CancelLocalNotification(int paramNotificationId)
		{
			Scheduled.Remove(paramNotificationId);
		}
	}
}
