/// <summary>
/// Event keys for cloud setup, authentication and data pull or push; INITIALIZE is dispatched at
/// startup.
/// </summary>
public enum CloudEvent
{
	INITIALIZE,
	AUTH,
	UNAUTH,
	PULL,
	PUSH,
}
