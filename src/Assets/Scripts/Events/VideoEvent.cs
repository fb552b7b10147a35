/// <summary>
/// Lists video event steps, from initialize and availability checks to play and result.
/// </summary>
public enum VideoEvent
{
	Initialize,
	CheckAvailability,
	RefreshAvailability,
	Play,
	Result,
}
