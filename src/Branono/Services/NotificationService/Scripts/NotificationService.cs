// Stand-in for the Parse push and local notification services behind INotificationService: it keeps the local notifications it is asked to schedule.
using System.Collections.Generic;

namespace Branono
{
	public class NotificationService : INotificationService
	{
		/// <summary>
		/// Keyed by notification id: scheduling the same id again overwrites its entry, and
		/// cancelling removes it.
		/// </summary>
		public readonly Dictionary<int, string> Scheduled = new Dictionary<int, string>();

		/// <summary>
		/// The parameter, channel, push and save calls keep no state; only the Scheduled map ever
		/// changes.
		/// </summary>
		public void SetString(string paramName, string paramValue)
		{
		}

		public void SetInteger(string paramName, int paramValue)
		{
		}

		public void SetDate(string paramName, double paramTimestamp)
		{
		}

		public void SubscribeChannel(string paramName)
		{
		}

		public void SendNotificationWhereStringParamEqualsTo(string paramName, string paramValue, string paramMessage, string paramUtm)
		{
		}

		public void Save()
		{
		}

		public void ScheduleLocalNotification(int paramNotificationId, string paramTitle, string paramMessage, string paramUtm, double paramTimestamp, int paramRecurrence)
		{
			// Only the message is kept; the title, utm, timestamp and recurrence are not stored.
			Scheduled[paramNotificationId] = paramMessage;
		}

		public void ScheduleBadgeNumberUpdate(int paramNotificationId, int paramValue, double paramTimestamp, int paramRecurrence)
		{
			// Badge updates share the id space with messages and are stored as "badge " plus the
			// value. For example, 5 gives "badge 5" and replaces any message scheduled under that
			// id.
			Scheduled[paramNotificationId] = "badge " + paramValue;
		}

		public void CancelLocalNotification(int paramNotificationId)
		{
			// Cancelling an id that was never scheduled does nothing, because Dictionary.Remove
			// just returns false.
			Scheduled.Remove(paramNotificationId);
		}
	}
}
