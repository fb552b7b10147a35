/// <summary>
/// Splits time into DAY and NIGHT, with DAY as the default value.
/// </summary>
public enum TimePeriod
{
	DAY,
	NIGHT,
}
