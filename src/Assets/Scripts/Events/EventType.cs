/// <summary>
/// Event ids whose numeric values are set explicitly instead of by position in the enum.
/// </summary>
public enum EventType
{
	ConnectWithFacebookStarted = 20001,
	FBConnectSuccess = 20002,
	ReachFTUStateNone = 30001,
	FTUSceneAppeared = 30002,
	MenuSceneAppeared = 30003,
}
