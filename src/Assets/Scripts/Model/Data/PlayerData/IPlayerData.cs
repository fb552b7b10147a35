/*
 * Declares the player's state, which is JSON-serializable: wallet, stars, named counters, level
 * records and challenge stars, FTU state, items, gates, nightmare, sound flags and popup flags.
 * Events are declared for changes to soft credit, hard credit, stars, collects, checkpoints and
 * counters.
 */
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using Branono;
using Facebook;

public interface IPlayerData: IJSONSerializable
{
	event EventHandler OnSoftCreditChanged;
	event EventHandler OnHardCreditChanged;
	event EventHandler OnStarsChanged;
	
	event CollectEventHandler OnCollectChanged;
	event CollectEventHandler OnCheckpointChanged;
	event CounterUpdatedEventHandler OnCounterUpdated;
	
	// Gate & nightmare
	IEnumerable<string> GateUnlockIds { get; }
	DateTime LastNightmareReset { get; set; }
	int CurrentNightmareLevelId { get; set; }
	
	
	// Payment State
	bool IsPayingUser{get;set;}
	
	bool HasPendingChallenges {
		get;
	}
	// Campaign & dreams state.
	int GetCounter( string name );
	/// <summary>
	/// Counters are keyed by name; AddCounter takes an int and returns an int.
	/// </summary>
	int AddCounter( string name, int value );
	int GetLevelRecord( int id );
	bool SetLevelRecord ( int id, int record );
	/// <summary>
	/// Stars are set per level and per challenge type. Pending stars are read apart from confirmed
	/// stars through GetLevelStarsPending.
	/// </summary>
	bool SetLevelStar ( int level, ChallengeType challenge, bool isComplete );
	int GetLevelStars( int level );
	int GetLevelStarsPending( int level );
	void ResetCounterLevelData();

	// FTU state
	FTUState CurrentStateFTU{ get; set; }
	bool HasSuccessChallenge( int idLevel, ChallengeType challenge );
	bool HasCompletedAllChallenges( int id );
	
	// Wallet
	bool UpdateHardCredit( int value );
	/// <summary>
	/// UpdateHardCredit and UpdateSoftCredit return a bool result, unlike the plain SoftCredit and
	/// HardCredit setters below them.
	/// </summary>
	bool UpdateSoftCredit( int value );
	int SoftCredit{ get; set; }
	int HardCredit{ get; set; }
	int Stars{ get; set; }
	int OldStars{ get; set; }
	
	// Items
	Equipment Equipment{ get; set; }
	IEnumerable<PurchasedItem> PurchasedItems { get; }
	IEnumerable<int> ViewedItems { get; }
	
	// Sounds
	bool IsPlayingSound{ get; set; }
	bool IsPlayingMusic{ get; set; }
	
	// Gameplay
	bool HasCompletedLevel{get; set;}
	
	// Hub Items methods
	List<int> GetPurchasableItems(IItemList itemList);
	
	// cheat methods
	void GiveItem( int id );
	
	// methods
	bool BuyItem(int id, int softCredits, int hardCredits);
	bool ValidateItem(int id);
	bool AccelerateItem(int id, int softCredits, int hardCredits);
	bool ViewItem(int id);
	
	void ResetNightmare();
	
	// gates & friends
	void AddGateUnlock(string id);
	/// <summary>
	/// Gate ids are ints in these methods but strings in AddGateUnlock and GateUnlockIds, so
	/// relating the two needs a conversion.
	/// </summary>
	bool UnlockGate(int id, int count);
	bool BuyGate(int id, int softCredits, int hardCredits);
	bool IsGateUnlocked(int id);
	
	int GetFirstEmptyLevel();
	int TSRegister{get;set;}

	
	// Popups
	bool DisableLikePafPopup{get;set;}
	bool DisableRateItPafPopup{get;set;}
	bool DisableFirstConnexionFBPopup{get;set;}
	int LikeOrRatePopupCount{get;set;}
	int PushFbPopupCount{get;set;}
	// Dernier checkpoint passé
	int CheckpointPassed{get;set;}
}
