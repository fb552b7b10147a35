/// <summary>
/// Holds the only notification event, CREATE_WELCOME_PROCESS.
/// </summary>
public enum NotificationEvent
{
	CREATE_WELCOME_PROCESS
}
