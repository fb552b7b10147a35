/*
 * Contract for an enumerable friend list with level tracking and saving.
 */
using System.Collections.Generic;

public interface IFriendList : IEnumerable<FriendData>
{
	bool IsPopulated { get; }
	void Populate(List<FriendData> friends);
	void SetLevelId(string id, int levelId);
	string GetPictureAtLevel(int levelId);
	void Save();
}
