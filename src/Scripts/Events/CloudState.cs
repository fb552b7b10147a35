/// <summary>
/// Four named states, with default values 0 to 3 in declaration order.
/// </summary>
public enum CloudState
{
	UNAVAILABLE,
	LOCKED,
	UNLOCKED,
	GATE,
}
