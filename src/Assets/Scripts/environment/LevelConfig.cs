/// <summary>
/// Mutable value type holding one level's settings: identity, stars, three challenge targets, three
/// advisable items and a gate id, plus a count of challenges in use.
/// </summary>
public struct LevelConfig : ILevelConfig {
	
	public int Id { get; set; }
	public string Name { get; set; }
 	public int Stars { get; set; }

	public int Distance { get; set; }
	public int Checkpoints { get; set; }
	public int Collectibles { get; set; }
	

	public int AdvisableItemOne { get; set; }
	public int AdvisableItemTwo { get; set; }
	public int AdvisableItemThree { get; set; }
	
	public int IdGate { get; set; }
	
	/// <summary>
	/// Counts non-zero targets among Distance, Checkpoints and Collectibles, so negatives also
	/// count; for example 500, 0, 12 gives 2.
	/// </summary>
	public int ChallengeAvailableCount {
		get {
			int count = 0;
			if ( Distance != 0 ) {
				count ++;
			}
			if ( Checkpoints != 0 ) {
				count ++;
			}
			if ( Collectibles != 0 ) {
				count ++;
			}
			return count;
		}
	}
}
