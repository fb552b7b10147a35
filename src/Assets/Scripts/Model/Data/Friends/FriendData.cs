/// <summary>
/// Mutable record of one friend's id, name, picture, player flag and level id.
/// </summary>
public class FriendData
{
	public string Id { get; set; }
	public string Name { get; set; }
	public string Picture { get; set; }
	public bool IsPlayer { get; set; }
	public int LevelId { get; set; }
}
