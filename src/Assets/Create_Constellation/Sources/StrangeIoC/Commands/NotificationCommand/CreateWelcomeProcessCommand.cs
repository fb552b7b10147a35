/*
 * Schedules three localized local notifications, one, three and seven days from now. They get ids
 * 1 to 3 and the keys welcome_day1, welcome_day3 and welcome_day7.
 */
using UnityEngine;
using Branono;

public class CreateWelcomeProcessCommand : strange.extensions.command.impl.EventCommand
{
	private static readonly int[] Days = { 1, 3, 7 };

	[Inject]
	public INotificationService Notification{ get; set; }

	public override void Execute ()
	{
		double now = DateUtils.TimeStamp ();
		string title = ServiceLocator.Instance.Localization.Get ("Space Dog Journey");
		string message = ServiceLocator.Instance.Localization.Get ("Space Dog is waiting for you!");
		for (int i = 0; i < Days.Length; i++)
		{
			// The offset is 86400 per day, so the third notification fires at now + 604800 and the
			// second at now + 259200.
			Notification.ScheduleLocalNotification (i + 1, title, message, "welcome_day" + Days [i], now + Days [i] * 86400, 0);
		}
	}
}
