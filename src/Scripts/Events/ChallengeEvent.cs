/// <summary>
/// Challenge kinds, plus a handler for a completed challenge and its value.
/// </summary>
public enum ChallengeType
{
	DISTANCE,
	COLLECT,
	CHECKPOINT,
	RECORD,
}

public delegate void ChallengeCompleteEventHandler(ChallengeType type, int value);
