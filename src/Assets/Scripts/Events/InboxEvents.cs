/// <summary>
/// Lists inbox events, grouped as a request and success pair for each action, with a failure member
/// for content and data. It also lists inbox message types, which have fixed int values.
/// </summary>
public enum InboxEvents
{
	Ready,
	Updated,
	
	InviteFriendsRequest,
	InviteFriendsSuccess,
	
	GetFriendsRequest,
	GetFriendsSuccess,
	
	GetContentRequest,
	GetContentSuccess,
	GetContentFailed,
	
	SendDataRequest,
	SendDataSuccess,
	SendDataFailed
}

public enum InboxType : int
{
	GATE_REQUEST	= 100,
	GATE_ANSWER		= 101,
	FRIEND_LEVEL	= 200
}
