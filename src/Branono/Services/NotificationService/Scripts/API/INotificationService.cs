/*
 * Stores named string, integer and date values, subscribes to channels and saves, and sends a
 * notification aimed by a named string value.
 */
namespace Branono
{
	public interface INotificationService
	{
		void SetString(string paramName, string paramValue);
		void SetInteger(string paramName, int paramValue);
		void SetDate(string paramName, double paramTimestamp);
		void SubscribeChannel(string paramName);
		void SendNotificationWhereStringParamEqualsTo(string paramName, string paramValue, string paramMessage, string paramUtm);
		void Save();
		/// <summary>
		/// Local notifications and badge updates are keyed by an integer ID, with a double
		/// timestamp and an integer recurrence.
		/// </summary>
		void ScheduleLocalNotification(int paramNotificationId, string paramTitle, string paramMessage, string paramUtm, double paramTimestamp, int paramRecurrence);
		void ScheduleBadgeNumberUpdate(int paramNotificationId, int paramValue, double paramTimestamp, int paramRecurrence);
		void CancelLocalNotification(int paramNotificationId);
	}
}
