/// <summary>
/// Event keys for getting and refreshing level data and records, and for checkpoint pass or fail.
/// </summary>
public enum HUDGameEvent
{
	GetLevelData,
	RefreshLevelData,
	GetRecord,
	RefreshRecord,
	PassCheckpoint,
	FailCheckpoint,
}
