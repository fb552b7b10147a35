/// <summary>
/// Event keys for Facebook operations; INIT is dispatched at startup with a callback payload.
/// </summary>
public enum FBEvent
{
	INIT,
	LOGIN,
	LOGOUT,
	API,
	OG,
	APP_REQUEST,
}
