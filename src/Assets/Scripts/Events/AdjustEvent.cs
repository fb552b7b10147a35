/// <summary>
/// Event keys for tracking a generic event, a level or a product.
/// </summary>
public enum AdjustEvent
{
	TRACK_EVENT,
	TRACK_LEVEL,
	TRACK_PRODUCT,
}
