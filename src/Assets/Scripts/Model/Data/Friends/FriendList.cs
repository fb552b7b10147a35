/*
 * Keeps the friend list in memory and stores it in storage named "friends" as an array of objects
 * whose fields are all strings. The constructor reloads the saved list. Populate replaces the list
 * but keeps the level id of each friend it already knew, SetLevelId adds or updates one entry, and
 * Save writes the whole list back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Branono;

public class FriendList : IFriendList
{
	private List<FriendData> friends;
	private IStorage FriendsStorage;

	public FriendList()
	{
		friends = new List<FriendData>();
		FriendsStorage = StorageFactory.createPersistentData("friends");

		if (FriendsStorage.Load())
		{
			// Every field is stored as a string, so player and level are parsed back with Convert;
			// a non-numeric level string throws a FormatException here.
			foreach (JSONValue value in FriendsStorage.JsonData["friends"].Array)
			{
				friends.Add(new FriendData()
				{
					Id = value.Obj["id"].Str,
					Name = value.Obj["name"].Str,
					Picture = value.Obj["picture"].Str,
					IsPlayer = Convert.ToBoolean(value.Obj["player"].Str),
					LevelId = Convert.ToInt32(value.Obj["level"].Str),
				});
			}
		}
	}

	public bool IsPopulated { get; private set; }

	public void Populate(List<FriendData> list)
	{
		foreach (FriendData friend in list)
		{
			FriendData known = friends.Find(f => f.Id == friend.Id);
			if (known != null)
			{
				// Level ids carry over by matching Id, so the new list keeps progress known
				// locally; friends missing from the new list are dropped.
				friend.LevelId = known.LevelId;
			}
		}
		friends = new List<FriendData>(list);
		IsPopulated = true;
	}

	public void SetLevelId(string id, int levelId)
	{
		FriendData friend = friends.Find(f => f.Id == id);
		if (friend == null)
		{
			// An unknown id is added as a player entry with no name or picture; Save writes those
			// two as empty strings.
			friend = new FriendData() { Id = id, IsPlayer = true };
			friends.Add(friend);
		}
		friend.LevelId = levelId;
	}

	public string GetPictureAtLevel(int levelId)
	{
		// Returns the picture of the first friend at that level in list order, or null when no
		// friend is there.
		FriendData friend = friends.Find(f => f.LevelId == levelId);
		return friend != null ? friend.Picture : null;
	}

	public void Save()
	{
		JSONArray array = new JSONArray();
		foreach (FriendData friend in friends)
		{
			JSONObject json = new JSONObject();
			json["id"] = friend.Id;
			json["name"] = friend.Name ?? string.Empty;
			json["picture"] = friend.Picture ?? string.Empty;
			// bool.ToString gives "True" or "False", which Convert.ToBoolean reads back in the
			// constructor.
			json["player"] = friend.IsPlayer.ToString();
			json["level"] = friend.LevelId.ToString();
			array.Add(json);
		}
		JSONObject data = new JSONObject();
		data["friends"] = array;
		FriendsStorage.Save(data);
	}

	public IEnumerator<FriendData> GetEnumerator()
	{
		return friends.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return friends.GetEnumerator();
	}
}
