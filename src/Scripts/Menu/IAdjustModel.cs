/// <summary>
/// Tracking calls used by the AdjustTrack commands, for events, levels and products.
/// </summary>
public interface IAdjustModel
{
	void TrackEvent(string eventId);
	void TrackLevel(int levelId);
	void TrackProduct(string productIdentifier);
}
