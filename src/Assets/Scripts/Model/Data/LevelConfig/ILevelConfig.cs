/// <summary>
/// Describes one level's settings: id, name, and counts of stars, distance, checkpoints and
/// collectibles. It also holds three advisable items and a gate id. ChallengeAvailableCount is
/// read-only.
/// </summary>
public interface ILevelConfig
{
	int Id			{ get; set; }
	string Name		{ get; set; }
	int Stars		{ get; set; }
	int Distance	{ get; set; }
	int Checkpoints	{ get; set; }
	int Collectibles	{ get; set; }
	int ChallengeAvailableCount { get; }
	int AdvisableItemOne { get; set; }
	int AdvisableItemTwo { get; set; }
	int AdvisableItemThree { get; set; }
	int IdGate { get; set; }
}
