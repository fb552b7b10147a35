/// <summary>
/// Holds FTUEventID, whose members carry explicit numeric ids instead of positional enum values.
/// </summary>
public static class Analytics
{
	public enum FTUEventID
	{
		addTurbo = 30101,
		turboSuccess = 30102,
		glideSuccess = 30103,
		gaugeRefilled = 30104,
		landSuccess = 30105,
		ftuCompleted = 30106,
		ftuDistanceReached = 30107,
	}
}
