/*
 * Drives the in-app store through the menu and game scenes. It opens the store from the HUD, the
 * garage build button, the gate unlock popup and the in-game continue prompt. It checks that each
 * pack shows its label and price and that a purchase is credited only once the billing service
 * pays. It also checks that closing the store brings back the popup it replaced. Prices reach the
 * offers through the billing service's product delegate, which one test removes and restores to
 * check late arrival.
 */
using System;
using Branono;
using UnityEngine;
using Xunit;
using static Play;

public class StoreTests
{
	const string Credits = "com.branono.spacedog3.creditspack1";
	const string Bones = "com.branono.spacedog3.bonespack1";
	const string Store = "MenuRoot/PopupContainer/InAppPopup(Clone)/Popup/";
	const string Garage = "MenuRoot/PopupContainer/GaragePopup(Clone)/Garage/";
	const string Unlock = "MenuRoot/PopupContainer/UnlockGatePopup(Clone)/Popup/";

	// Levels 1 to 3 played with four stars, every item in reach seen: the garage shows Booster 4 and the gate of level 4 is next.
	static void Played ()
	{
		Stars (1, 2, 3);
		Player.SetLevelStar (1, ChallengeType.COLLECT, true);
		SeeEveryReachableItem ();
		Player.LastNightmareReset = DateTime.UtcNow;
	}

	/// <summary>
	/// Path to a pack's row in the store list; store chooses the menu popup or the in-game one.
	/// </summary>
	static string Offer (string pack, string store = Store)
	{
		return store + "ScrollView/ScrollContent/" + pack + "/";
	}

	static void AssertPacks (string store = Store)
	{
		Assert.Equal ("1000 Coins", Text (Offer (Credits, store) + "Label"));
		Assert.Equal ("1.99 EUR", Text (Offer (Credits, store) + "BuyButton/Price"));
		Assert.Equal ("50 Bones", Text (Offer (Bones, store) + "Label"));
		Assert.Equal ("0.99 EUR", Text (Offer (Bones, store) + "BuyButton/Price"));
	}

	[Fact]
	public void StoreFromTheHomeHudAndTheGarageShowsEachPackWithItsLabelAndPrice ()
	{
		EnterMenu (Played);
		Play.Run ("click MenuRoot/HUD/Credits/BuyCreditSprite");
		AssertPacks ();
		Play.Run ("click " + Store + "CloseButton");
		Play.Run ("click MenuRoot/HUD/Buttons/GarageButton");
		Play.Run ("click " + Garage + "ScrollViewRight/Arrow");
		Play.Run ("click " + Garage + "BuildButton");
		AssertPacks ();
	}

	[Fact]
	public void PaidPurchaseCreditsThePackOnceSavesItAndShowsItOnTheHud ()
	{
		EnterMenu ();
		Play.Run ("click MenuRoot/HUD/Credits/BuyCreditSprite");
		// Before Pays is set, the click credits nothing and the player stays non-paying.
		Play.Run ("click " + Offer (Credits) + "BuyButton");
		Assert.Equal (0, Player.SoftCredit);
		Assert.False (Player.IsPayingUser);
		ServiceLocator.Instance.InAppPurchase.Pays = true;
		Play.Run ("click " + Offer (Credits) + "BuyButton");
		Play.Run ("click " + Offer (Bones) + "BuyButton");
		Play.Run ("click " + Store + "CloseButton");
		Play.Run ("frames 70");
		Assert.Equal (1000, Player.SoftCredit);
		Assert.Equal (50, Player.HardCredit);
		Assert.True (Player.IsPayingUser);
		Assert.Equal ("1000", Text ("MenuRoot/HUD/Credits/SoftCreditContainer/SoftCreditLabel"));
		Assert.Equal ("50", Text ("MenuRoot/HUD/Credits/HardCreditContainer/HardCreditLabel"));
		// A restart on the same folder proves the credits were saved.
		Play.Start (true);
		Assert.Equal (1000, Player.SoftCredit);
		Assert.Equal (50, Player.HardCredit);
	}

	[Fact]
	public void ClosingTheStoreBringsBackThePopupOpenBeforeAndOpeningItAgainListsEachPackOnce ()
	{
		EnterMenu (Played);
		Play.Run ("click MenuRoot/HUD/Buttons/GarageButton");
		Play.Run ("click " + Garage + "ScrollViewRight/Arrow");
		Play.Run ("click " + Garage + "BuildButton");
		// The garage is gone while the store is open and comes back when it closes.
		Assert.Null (GameObject.Find (Garage));
		Play.Run ("click " + Store + "CloseButton");
		Assert.Equal ("Booster 4", Text (Garage + "ItemDescription/NameLabel"));
		Play.Run ("click " + Garage + "CloseButton");
		Play.Run ("click MenuRoot/ScrollView/Levels/Cloud4");
		Play.Run ("click " + Unlock + "BuyButton");
		Assert.Null (GameObject.Find (Unlock));
		Play.Run ("click " + Store + "CloseButton");
		Assert.Null (GameObject.Find (Store));
		// Closing the store returns to the unlock popup rather than leaving the menu bare.
		Assert.Equal ("500", Text (Unlock + "BuyButton/PriceLabel"));
		Play.Run ("click " + Unlock + "BuyButton");
		// Opened a second time, the store still lists two packs, not four.
		Assert.Equal (2, GameObject.Find (Store + "ScrollView/ScrollContent").transform.childCount);
	}

	[Fact]
	public void InTheGameShortOfBonesTheStoreShowsThePacksAndClosingItBringsBackContinueThatBoughtBonesPay ()
	{
		const string Popups = "GameScene/PopupContainer/";
		const string Continue = Popups + "ContinueMiniPopup(Clone)/Popup/";
		const string GameStore = Popups + "InAppPopup(Clone)/Popup/";
		Open ();
		// A new player reaches game over with no hard credits, so Continue opens the store
		// instead.
		Level (0);
		Launch ();
		UntilOver ();
		Play.Run ("click " + Continue + "ContinueButton");
		AssertPacks (GameStore);
		Assert.Null (GameObject.Find (Continue));
		ServiceLocator.Instance.InAppPurchase.Pays = true;
		Play.Run ("click " + Offer (Bones, GameStore) + "BuyButton");
		Play.Run ("click " + GameStore + "CloseButton");
		Play.Run ("click " + Continue + "ContinueButton");
		// The 50 bought minus the continue's cost leaves 30, so the continue took 20.
		Assert.Equal (30, Player.HardCredit);
		Assert.Equal (GameState.GAME, Game.State);
	}

	[Fact]
	public void PricesReachTheOffersWhenTheProductsComeAfterThem ()
	{
		EnterMenu ();
		IInAppPurchaseService billing = ServiceLocator.Instance.InAppPurchase;
		IInAppPurchaseGetProductsDelegate products = billing.GetProductsDelegate;
		// Without the delegate no prices reach the popup, so its price label stays empty.
		billing.GetProductsDelegate = null;
		Play.Run ("click MenuRoot/HUD/Credits/BuyCreditSprite");
		Assert.True (string.IsNullOrEmpty (Text (Offer (Credits) + "BuyButton/Price")));
		billing.GetProductsDelegate = products;
		// Asking again after restoring the delegate fills the offer already on screen.
		billing.GetProductsInformations ();
		Assert.Equal ("1.99 EUR", Text (Offer (Credits) + "BuyButton/Price"));
	}

	[Fact]
	public void PaidPurchaseIsCreditedWithoutTheProductDetails ()
	{
		EnterMenu ();
		ServiceLocator.Instance.InAppPurchase.Pays = true;
		// Buys through the menu context's event without opening the store, so no offer's product
		// details were ever shown.
		Menu.dispatcher.Dispatch (InAppPurchaseEvent.BUY_PRODUCT, Credits);
		Assert.Equal (1000, Player.SoftCredit);
		Assert.True (Player.IsPayingUser);
	}
}
