/// <summary>
/// Holds the only open graph event, REACH_NEWDREAM.
/// </summary>
public enum OpenGraphEvents
{
	REACH_NEWDREAM
}
