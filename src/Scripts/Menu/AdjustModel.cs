/*
 * Sends Adjust analytics events for in-app purchases and for reaching certain levels, by mapping
 * product identifiers and level numbers to event tokens. Levels already reported are kept in
 * persistent "adjust" storage as a JSON array of strings under "unlocked". That list is loaded in
 * the constructor and rewritten after each new level, so a level sends its event at most once,
 * even across sessions. Purchases keep no such record and are tracked on every call.
 */
using UnityEngine;
using System.Collections.Generic;
using Branono;
using Boomlagoon.JSON;

public class AdjustModel : IAdjustModel
{
	private Dictionary<string, string> productEvents;
	private Dictionary<int, string> levelEvents;

	private IStorage adjustStorage;

	/// <summary>
	/// Holds every level passed to TrackLevel, including levels that have no event, so it can grow
	/// beyond the mapped levels.
	/// </summary>
	private List<int> unlockedLevels = new List<int> ();
	
	public AdjustModel()
	{
		adjustStorage = StorageFactory.createPersistentData ("adjust", false);
		LoadStorage();
		
		SetupProducts();
		SetupLevels();
	}

	private void LoadStorage()
	{
		// When nothing is stored the list stays empty, so every level counts as new.
		if (adjustStorage.Load ()) {
			JSONArray levelsList = adjustStorage.JsonData ["unlocked"].Array;
			foreach (JSONValue jsonValue in levelsList) {
				// SaveStorage writes levels as strings, so each entry is converted back here; "7"
				// becomes 7.
				int level = System.Convert.ToInt32 (jsonValue.Str);
				unlockedLevels.Add (level);
			}
		}
	}

	private void SetupProducts()
	{
		productEvents = new Dictionary<string, string> ();
		productEvents ["com.branono.spacedog3.creditspack1"] = "ADJUST_EVENT_TOKEN_CREDITSPACK1";
		productEvents ["com.branono.spacedog3.creditspack2"] = "ADJUST_EVENT_TOKEN_CREDITSPACK2";
		productEvents ["com.branono.spacedog3.creditspack3"] = "ADJUST_EVENT_TOKEN_CREDITSPACK3";
		productEvents ["com.branono.spacedog3.creditspack4"] = "ADJUST_EVENT_TOKEN_CREDITSPACK4";
		productEvents ["com.branono.spacedog3.creditspack5"] = "ADJUST_EVENT_TOKEN_CREDITSPACK5";
		productEvents ["com.branono.spacedog3.bonespack1"] = "ADJUST_EVENT_TOKEN_BONESPACK1";
		productEvents ["com.branono.spacedog3.bonespack2"] = "ADJUST_EVENT_TOKEN_BONESPACK2";
		productEvents ["com.branono.spacedog3.bonespack3"] = "ADJUST_EVENT_TOKEN_BONESPACK3";
		productEvents ["com.branono.spacedog3.bonespack4"] = "ADJUST_EVENT_TOKEN_BONESPACK4";
		productEvents ["com.branono.spacedog3.bonespack5"] = "ADJUST_EVENT_TOKEN_BONESPACK5";
	}

	private void SetupLevels()
	{
		// Only these seven levels send events; any other level number is recorded but sends
		// nothing.
		levelEvents = new Dictionary<int, string> ();
		levelEvents [2] = "ADJUST_EVENT_TOKEN_LEVEL2";
		levelEvents [4] = "ADJUST_EVENT_TOKEN_LEVEL4";
		levelEvents [6] = "ADJUST_EVENT_TOKEN_LEVEL6";
		levelEvents [8] = "ADJUST_EVENT_TOKEN_LEVEL8";
		levelEvents [10] = "ADJUST_EVENT_TOKEN_LEVEL10";
		levelEvents [20] = "ADJUST_EVENT_TOKEN_LEVEL20";
		levelEvents [30] = "ADJUST_EVENT_TOKEN_LEVEL30";
	}

	public void TrackEvent (string eventId)
	{
		Adjust.trackEvent(eventId, null);
	}
	
	/// <summary>
	/// Example: the first TrackLevel(4) sends the level-4 token, records 4 and saves, and a second
	/// TrackLevel(4) stops at the Contains check; TrackLevel(3) sends nothing but still records 3.
	/// </summary>
	public void TrackLevel(int levelId)
	{
		if (unlockedLevels.Contains (levelId) == true) {
			return;
		}
		
		string eventId = null;
		if (levelEvents.TryGetValue (levelId, out eventId)) {
			TrackEvent (eventId);
		}
		
		// Recorded even when no event was found, so later calls for the same level also return
		// early.
		unlockedLevels.Add (levelId);
		SaveStorage ();
	}
	
	private void SaveStorage()
	{
		// Writes the whole list each time, replacing what was stored before.
		JSONObject jsonObject = new JSONObject ();
		JSONArray levelsIds = new JSONArray ();
		jsonObject["unlocked"] = levelsIds;

		foreach (int levelId in unlockedLevels) {
			levelsIds.Add (levelId.ToString());
		}

		adjustStorage.Save (jsonObject);
	}
	
	/// <summary>
	/// Unknown identifiers are ignored; a known product sends its token on every call.
	/// </summary>
	public void TrackProduct(string productIdentifier)
	{
		string eventId = null;
		if (productEvents.TryGetValue (productIdentifier, out eventId)) {
			TrackEvent (eventId);
		}
	}
}
