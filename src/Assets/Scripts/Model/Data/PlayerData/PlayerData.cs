/*
 * Holds the player's saved state (wallet, level stars and records, per-run counters, items, gates,
 * nightmare progress and settings) and converts it to and from JSON. Credit and star changes raise
 * events. BuyItem, AccelerateItem and BuyGate check CanPay first, so each one either pays both
 * currencies and records the result or changes nothing. Stars is recounted from the completed
 * challenges of all levels whenever one is completed or data is loaded. FromJson rebuilds every
 * collection before reading, and the constructor calls it with null to get the defaults of a new
 * player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using Branono;

public class PlayerData : IPlayerData
{
	public event EventHandler OnSoftCreditChanged;
	public event EventHandler OnHardCreditChanged;
	public event EventHandler OnStarsChanged;

	public event CollectEventHandler OnCollectChanged;
	public event CollectEventHandler OnCheckpointChanged;
	public event CounterUpdatedEventHandler OnCounterUpdated;

	/// <summary>
	/// AddCounter also raises OnCollectChanged or OnCheckpointChanged for these two counter names.
	/// </summary>
	private const string COUNTER_BIRDS = "birds";
	private const string COUNTER_CHECKPOINTS = "checkpoints";

	/// <summary>
	/// For each level, the challenges completed so far; their total across levels is Stars, and
	/// ToJson saves them.
	/// </summary>
	private Dictionary<int, List<ChallengeType>> levelStars;
	/// <summary>
	/// For each level, challenges reported but not yet completed; ToJson does not write them, and
	/// ResetCounterLevelData clears them.
	/// </summary>
	private Dictionary<int, List<ChallengeType>> pendingStars;
	private Dictionary<int, int> levelRecords;
	/// <summary>
	/// Named per-run counters; ToJson does not write them, and ResetCounterLevelData clears them.
	/// </summary>
	private Dictionary<string, int> counters;
	private List<PurchasedItem> purchasedItems;
	private List<int> viewedItems;
	/// <summary>
	/// Ids collected toward the next gate; OpenGate empties the list whether the gate was unlocked
	/// or bought.
	/// </summary>
	private List<string> gateUnlockIds;
	private List<int> unlockedGates;
	private int stars;

	public PlayerData()
	{
		FromJson(null);
	}

	#region Wallet

	public int SoftCredit { get; set; }
	public int HardCredit { get; set; }
	public int OldStars { get; set; }
	public bool IsPayingUser { get; set; }

	public int Stars
	{
		get { return stars; }
		set
		{
			// Only a real change raises OnStarsChanged, so recounting to the same total raises
			// nothing.
			if (stars != value)
			{
				stars = value;
				if (OnStarsChanged != null)
					OnStarsChanged();
			}
		}
	}

	public bool UpdateSoftCredit(int value)
	{
		// A change that would take the balance below zero is refused and raises no event: 30 +
		// (-50) = -20 fails, 30 + (-30) = 0 succeeds.
		if (SoftCredit + value < 0)
			return false;
		SoftCredit += value;
		if (OnSoftCreditChanged != null)
			OnSoftCreditChanged();
		return true;
	}

	public bool UpdateHardCredit(int value)
	{
		if (HardCredit + value < 0)
			return false;
		HardCredit += value;
		if (OnHardCreditChanged != null)
			OnHardCreditChanged();
		return true;
	}

	private bool CanPay(int softCredits, int hardCredits)
	{
		// Costs arrive as negative amounts, the same signed values UpdateSoftCredit adds: a soft
		// cost of 100 is passed as -100, so a balance of 120 gives 120 + (-100) >= 0 and passes.
		return SoftCredit + softCredits >= 0 && HardCredit + hardCredits >= 0;
	}

	private void Pay(int softCredits, int hardCredits)
	{
		// Both callers check CanPay first, so neither update is refused and a purchase does not
		// end up paying in only one currency.
		UpdateSoftCredit(softCredits);
		UpdateHardCredit(hardCredits);
	}

	#endregion

	#region Levels, challenges & counters

	public int CheckpointPassed { get; set; }
	public bool HasCompletedLevel { get; set; }

	public bool HasPendingChallenges
	{
		// True if any level has a pending challenge; empty lists left behind by SetLevelStar do
		// not count.
		get { return pendingStars.Values.Any(l => l.Count > 0); }
	}

	private static List<ChallengeType> Get(Dictionary<int, List<ChallengeType>> dict, int level)
	{
		List<ChallengeType> list;
		// A missing level yields a new empty list that is not stored, so changes made to it are
		// lost; GetOrAdd is the writing counterpart.
		return dict.TryGetValue(level, out list) ? list : new List<ChallengeType>();
	}

	private static List<ChallengeType> GetOrAdd(Dictionary<int, List<ChallengeType>> dict, int level)
	{
		if (!dict.ContainsKey(level))
			dict[level] = new List<ChallengeType>();
		return dict[level];
	}

	public int GetCounter(string name)
	{
		int value;
		return counters.TryGetValue(name, out value) ? value : 0;
	}

	public int AddCounter(string name, int value)
	{
		// Counts do not go below zero: a counter at 2 given -5 becomes 0. Unknown names start from
		// 0.
		int count = Math.Max(0, GetCounter(name) + value);
		counters[name] = count;
		if (OnCounterUpdated != null)
			OnCounterUpdated(name, count);
		// The general OnCounterUpdated fires first, then the birds or checkpoints event.
		if (name == COUNTER_BIRDS && OnCollectChanged != null)
			OnCollectChanged(count);
		if (name == COUNTER_CHECKPOINTS && OnCheckpointChanged != null)
			OnCheckpointChanged(count);
		return count;
	}

	public void ResetCounterLevelData()
	{
		counters.Clear();
		// Also drops challenges that are still pending, so a reset before they are completed loses
		// them.
		pendingStars.Clear();
	}

	public int GetLevelRecord(int id)
	{
		int record;
		return levelRecords.TryGetValue(id, out record) ? record : 0;
	}

	public bool SetLevelRecord(int id, int record)
	{
		// Only a strictly higher value is stored: with a record of 500, 500 returns false and 501
		// returns true. FromJson goes through this too, so saved records of zero or below are not
		// loaded.
		if (record <= GetLevelRecord(id))
			return false;
		levelRecords[id] = record;
		return true;
	}

	public bool SetLevelStar(int level, ChallengeType challenge, bool isComplete)
	{
		// Both lists are created for the level even when the call then returns false.
		List<ChallengeType> done = GetOrAdd(levelStars, level);
		List<ChallengeType> pending = GetOrAdd(pendingStars, level);
		// A completed challenge is final; reporting it again, complete or not, changes nothing.
		if (done.Contains(challenge))
			return false;
		if (!isComplete)
		{
			if (pending.Contains(challenge))
				return false;
			pending.Add(challenge);
			return true;
		}
		// Completing moves the challenge from pending to done, then Stars is recounted across all
		// levels: 2 done on level 1 plus 1 on level 3 gives Stars = 3.
		pending.Remove(challenge);
		done.Add(challenge);
		Stars = levelStars.Values.Sum(l => l.Count);
		return true;
	}

	public int GetLevelStars(int level)
	{
		return Get(levelStars, level).Count;
	}

	public int GetLevelStarsPending(int level)
	{
		return Get(pendingStars, level).Count;
	}

	public bool HasSuccessChallenge(int idLevel, ChallengeType challenge)
	{
		return Get(levelStars, idLevel).Contains(challenge);
	}

	public bool HasCompletedAllChallenges(int id)
	{
		// True once a level has three or more completed challenges.
		return GetLevelStars(id) >= 3;
	}

	public int GetFirstEmptyLevel()
	{
		int level = 1;
		// Scans upward from level 1 and stops at the first level with no completed challenge: with
		// stars on levels 1, 2 and 4 it returns 3.
		while (GetLevelStars(level) > 0)
			level++;
		return level;
	}

	#endregion

	#region FTU, sounds & popups

	public FTUState CurrentStateFTU { get; set; }
	public bool IsPlayingSound { get; set; }
	public bool IsPlayingMusic { get; set; }
	public bool DisableLikePafPopup { get; set; }
	public bool DisableRateItPafPopup { get; set; }
	public bool DisableFirstConnexionFBPopup { get; set; }
	public int LikeOrRatePopupCount { get; set; }
	public int PushFbPopupCount { get; set; }
	public int TSRegister { get; set; }

	#endregion

	#region Items

	public Equipment Equipment { get; set; }

	public IEnumerable<PurchasedItem> PurchasedItems
	{
		get { return purchasedItems; }
	}

	public IEnumerable<int> ViewedItems
	{
		get { return viewedItems; }
	}

	private PurchasedItem GetPurchasedItem(int id)
	{
		return purchasedItems.FirstOrDefault(i => i.Id == id);
	}

	public List<int> GetPurchasableItems(IItemList itemList)
	{
		List<int> ids = new List<int>();
		for (int i = 0; i < itemList.Count; i++)
		{
			Item item = itemList[i];
			// Checks items in IItemList index order; an item qualifies when its star requirement
			// is at most Stars and the player does not own it yet.
			if (item.Stars <= Stars && GetPurchasedItem(item.Id) == null)
				ids.Add(item.Id);
		}
		return ids;
	}

	public void GiveItem(int id)
	{
		if (GetPurchasedItem(id) == null)
			purchasedItems.Add(new PurchasedItem(id, DateUtils.GetUnixEpoch()));
	}

	public bool BuyItem(int id, int softCredits, int hardCredits)
	{
		if (GetPurchasedItem(id) != null || !CanPay(softCredits, hardCredits))
			return false;
		Pay(softCredits, hardCredits);
		// Bought items are stamped with the current UTC time instead; ValidateItem or
		// AccelerateItem later moves them to the epoch.
		purchasedItems.Add(new PurchasedItem(id, DateTime.UtcNow));
		return true;
	}

	public bool ValidateItem(int id)
	{
		PurchasedItem item = GetPurchasedItem(id);
		// The epoch marks an item that was given or already validated; a timestamped item moves to
		// that state once.
		if (item == null || item.Time == DateUtils.GetUnixEpoch())
			return false;
		item.Time = DateUtils.GetUnixEpoch();
		return true;
	}

	public bool AccelerateItem(int id, int softCredits, int hardCredits)
	{
		PurchasedItem item = GetPurchasedItem(id);
		// Same rule as ValidateItem, but this also charges the given amounts; nothing is paid when
		// the item is missing, already at the epoch, or unaffordable.
		if (item == null || item.Time == DateUtils.GetUnixEpoch() || !CanPay(softCredits, hardCredits))
			return false;
		Pay(softCredits, hardCredits);
		item.Time = DateUtils.GetUnixEpoch();
		return true;
	}

	public bool ViewItem(int id)
	{
		if (viewedItems.Contains(id))
			return false;
		viewedItems.Add(id);
		return true;
	}

	#endregion

	#region Gates & nightmare

	public IEnumerable<string> GateUnlockIds
	{
		get { return gateUnlockIds; }
	}

	public DateTime LastNightmareReset { get; set; }
	public int CurrentNightmareLevelId { get; set; }

	public void ResetNightmare()
	{
		CurrentNightmareLevelId = 0;
	}

	public void AddGateUnlock(string id)
	{
		// Duplicate ids are ignored, so UnlockGate compares count against distinct ids.
		if (!gateUnlockIds.Contains(id))
			gateUnlockIds.Add(id);
	}

	private void OpenGate(int id)
	{
		if (!unlockedGates.Contains(id))
			unlockedGates.Add(id);
		// The collected unlock ids are used up by whichever gate opens next, even when that gate
		// was bought instead.
		gateUnlockIds.Clear();
	}

	public bool UnlockGate(int id, int count)
	{
		// Needs at least count distinct ids: with 3 collected and a count of 3 the gate opens;
		// with 2 it does not.
		if (gateUnlockIds.Count < count)
			return false;
		OpenGate(id);
		return true;
	}

	public bool BuyGate(int id, int softCredits, int hardCredits)
	{
		if (!CanPay(softCredits, hardCredits))
			return false;
		Pay(softCredits, hardCredits);
		OpenGate(id);
		return true;
	}

	public bool IsGateUnlocked(int id)
	{
		// Gate 0 counts as open without being stored in unlockedGates.
		return id == 0 || unlockedGates.Contains(id);
	}

	#endregion

	#region IJSONSerializable implementation

	public JSONObject ToJson()
	{
		JSONObject json = new JSONObject();
		// Each scalar is written as a string and FromJson reads it back with Convert, so the keys
		// used here and in FromJson have to match.
		json["softCredit"] = SoftCredit.ToString();
		json["hardCredit"] = HardCredit.ToString();
		json["oldStars"] = OldStars.ToString();
		json["payingUser"] = IsPayingUser.ToString();
		json["ftu"] = ((int)CurrentStateFTU).ToString();
		json["sound"] = IsPlayingSound.ToString();
		json["music"] = IsPlayingMusic.ToString();
		json["completedLevel"] = HasCompletedLevel.ToString();
		json["likePaf"] = DisableLikePafPopup.ToString();
		json["rateItPaf"] = DisableRateItPafPopup.ToString();
		json["firstConnexionFB"] = DisableFirstConnexionFBPopup.ToString();
		json["likeOrRateCount"] = LikeOrRatePopupCount.ToString();
		json["pushFbCount"] = PushFbPopupCount.ToString();
		json["tsRegister"] = TSRegister.ToString();
		json["nightmareLevel"] = CurrentNightmareLevelId.ToString();
		// LastNightmareReset is written as a Unix timestamp and read back through
		// UnixTimeStampToDateTime.
		json["nightmareReset"] = DateUtils.TimeStamp(LastNightmareReset).ToString();
		json["equipment"] = Equipment.ToJson();

		JSONObject levels = new JSONObject();
		// A level is written if it has stars or a record; a level with a record but no stars gets
		// an empty stars array.
		foreach (int id in levelStars.Keys.Union(levelRecords.Keys))
		{
			JSONObject level = new JSONObject();
			JSONArray challenges = new JSONArray();
			foreach (ChallengeType challenge in Get(levelStars, id))
				challenges.Add(((int)challenge).ToString());
			level["stars"] = challenges;
			level["record"] = GetLevelRecord(id).ToString();
			levels[id.ToString()] = level;
		}
		json["levels"] = levels;

		JSONArray items = new JSONArray();
		foreach (PurchasedItem item in purchasedItems)
			items.Add(item.ToJson());
		json["items"] = items;

		JSONArray viewed = new JSONArray();
		foreach (int id in viewedItems)
			viewed.Add(id.ToString());
		json["viewed"] = viewed;

		JSONArray friends = new JSONArray();
		foreach (string id in gateUnlockIds)
			friends.Add(id);
		json["gateUnlockIds"] = friends;

		JSONArray gates = new JSONArray();
		foreach (int id in unlockedGates)
			gates.Add(id.ToString());
		json["gates"] = gates;
		return json;
	}

	public void FromJson(JSONObject json)
	{
		levelStars = new Dictionary<int, List<ChallengeType>>();
		pendingStars = new Dictionary<int, List<ChallengeType>>();
		levelRecords = new Dictionary<int, int>();
		counters = new Dictionary<string, int>();
		purchasedItems = new List<PurchasedItem>();
		viewedItems = new List<int>();
		gateUnlockIds = new List<string>();
		unlockedGates = new List<int>();
		Equipment = new Equipment();

		// Null gives the defaults of a new player; OldStars is not set on this path.
		if (json == null)
		{
			SoftCredit = HardCredit = 0;
			IsPayingUser = HasCompletedLevel = false;
			CurrentStateFTU = FTUState.NoFTU;
			IsPlayingSound = IsPlayingMusic = true;
			DisableLikePafPopup = DisableRateItPafPopup = DisableFirstConnexionFBPopup = false;
			LikeOrRatePopupCount = PushFbPopupCount = CurrentNightmareLevelId = 0;
			// The registration time is the current timestamp cast to int.
			TSRegister = (int)DateUtils.TimeStamp();
			LastNightmareReset = DateUtils.GetUnixEpoch();
			Stars = 0;
			return;
		}

		SoftCredit = Convert.ToInt32(json["softCredit"].Str);
		HardCredit = Convert.ToInt32(json["hardCredit"].Str);
		// Only oldStars is optional; every other key is read unconditionally.
		if (json.ContainsKey("oldStars"))
			OldStars = Convert.ToInt32(json["oldStars"].Str);
		IsPayingUser = Convert.ToBoolean(json["payingUser"].Str);
		CurrentStateFTU = (FTUState)Convert.ToInt32(json["ftu"].Str);
		IsPlayingSound = Convert.ToBoolean(json["sound"].Str);
		IsPlayingMusic = Convert.ToBoolean(json["music"].Str);
		HasCompletedLevel = Convert.ToBoolean(json["completedLevel"].Str);
		DisableLikePafPopup = Convert.ToBoolean(json["likePaf"].Str);
		DisableRateItPafPopup = Convert.ToBoolean(json["rateItPaf"].Str);
		DisableFirstConnexionFBPopup = Convert.ToBoolean(json["firstConnexionFB"].Str);
		LikeOrRatePopupCount = Convert.ToInt32(json["likeOrRateCount"].Str);
		PushFbPopupCount = Convert.ToInt32(json["pushFbCount"].Str);
		TSRegister = Convert.ToInt32(json["tsRegister"].Str);
		CurrentNightmareLevelId = Convert.ToInt32(json["nightmareLevel"].Str);
		LastNightmareReset = DateUtils.UnixTimeStampToDateTime(Convert.ToInt64(json["nightmareReset"].Str));
		Equipment.FromJson(json["equipment"].Obj);

		foreach (KeyValuePair<string, JSONValue> level in json["levels"].Obj)
		{
			int id = Convert.ToInt32(level.Key);
			foreach (JSONValue challenge in level.Value.Obj["stars"].Array)
				GetOrAdd(levelStars, id).Add((ChallengeType)Convert.ToInt32(challenge.Str));
			SetLevelRecord(id, Convert.ToInt32(level.Value.Obj["record"].Str));
		}

		foreach (JSONValue item in json["items"].Array)
		{
			// Built with placeholder id and time, then filled from the saved object.
			PurchasedItem purchased = new PurchasedItem(0, DateUtils.GetUnixEpoch());
			purchased.FromJson(item.Obj);
			purchasedItems.Add(purchased);
		}
		foreach (JSONValue id in json["viewed"].Array)
			viewedItems.Add(Convert.ToInt32(id.Str));
		foreach (JSONValue id in json["gateUnlockIds"].Array)
			gateUnlockIds.Add(id.Str);
		foreach (JSONValue id in json["gates"].Array)
			unlockedGates.Add(Convert.ToInt32(id.Str));

		// Stars is recounted here from the loaded levels; ToJson writes no total.
		Stars = levelStars.Values.Sum(l => l.Count);
	}

	#endregion
}
