/// <summary>
/// Pairs a level's config with whether the level has a nightmare.
/// </summary>
public interface ILevelData
{
	LevelConfig LevelConfig			{ get; set; }
	bool HasNightmare			{ get; set; }
}
