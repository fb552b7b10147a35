/// <summary>
/// Distinguishes soft goods from hard goods; UNKNOWN is zero, so it is the default value.
/// </summary>
public enum VirtualGoodType
{
	UNKNOWN,
	SOFT,
	HARD
}
