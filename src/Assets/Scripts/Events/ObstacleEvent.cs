/// <summary>
/// Lists obstacle kinds; Any is zero, so it is the default value.
/// </summary>
public enum ObstacleType
{
	Any,
	Malus,
	Bonus,
	BigEnergy,
	Energy,
	Collectible
}
