/*
 * Simulates several players, each on their own device folder, who share one fake server folder, to
 * test the gate in front of level 4. The tests cover buying the gate, the discount per friend
 * answer, asking friends, answering requests and sharing the current level. Menu creates and seeds
 * a device's save the first time that device is used, starts the game, sets the Facebook id,
 * optionally logs in, and enters the menu. Inbox reads a player's message file from the shared
 * server folder. Calling Menu again with an earlier device name resumes with whatever that device
 * saved.
 */
using System;
using System.IO;
using System.Linq;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Xunit;
using static Play;

public class GateTests
{
	/// <summary>
	/// Facebook ids of the simulated players; inbox files and message senders use them.
	/// </summary>
	const string Alex = "10000001", Sam = "10000002", Lena = "10000003", Tom = "10000004";
	const string Popups = "MenuRoot/PopupContainer/";
	const string Unlock = Popups + "UnlockGatePopup(Clone)/Popup/";
	const string Invite = Popups + "InviteFriendPopup(Clone)/Popup/";
	const string Cloud4 = "MenuRoot/ScrollView/Levels/Cloud4";

	/// <summary>
	/// xUnit creates a new instance for each test, so every test gets its own empty world and
	/// nothing carries over between tests.
	/// </summary>
	readonly string world = Path.Combine (Path.GetTempPath (), "spacedog-tests", Guid.NewGuid ().ToString ("N"));

	// Starts the game on the player's own device (the servers' folder is shared) and enters the menu;
	// on a new device the player has played levels 1 to 3, so that the first gate (level 4) is next.
	void Menu (string device, string facebookId = null, int credits = 700, params string[] answers)
	{
		Engine.DataPath = Path.Combine (world, device);
		// Only seeds the save when the device folder does not exist yet. Later calls for the same
		// device keep the data the game saved.
		if (!Directory.Exists (Engine.DataPath)) {
			Directory.CreateDirectory (Path.Combine (world, "servers"));
			Directory.CreateDirectory (Engine.DataPath);
			// Every device's "servers" folder links to the one shared folder, so messages one
			// device sends are seen by the others.
			Directory.CreateSymbolicLink (Path.Combine (Engine.DataPath, "servers"), Path.Combine (world, "servers"));
			PlayerData save = new PlayerData { CurrentStateFTU = FTUState.StateEND, SoftCredit = credits, DisableFirstConnexionFBPopup = true, LastNightmareReset = DateTime.UtcNow };
			for (int level = 1; level <= 3; level++)
				save.SetLevelStar (level, ChallengeType.DISTANCE, true);
			foreach (int item in new[] { 2, 5, 8, 11 })
				save.ViewItem (item);
			// Each given id is stored as an answer already received for the gate.
			foreach (string id in answers)
				save.AddGateUnlock (id);
			File.WriteAllText (Path.Combine (Engine.DataPath, "UserData.json"), save.ToJson ().ToString ());
		}
		Play.Start (true);
		FB.PlayerId = facebookId;
		Play.Run ("frames 4");
		// Logs in only when an id is given and the session is not already logged in.
		if (facebookId != null && !FB.IsLoggedIn)
			Play.Run ("click LoadingScene/ButtonGroup/ConnectButton");
		Play.Run ("click LoadingScene/ButtonGroup/PlayButton");
		Play.Run ("frames 5");
	}

	void AskAllFriends ()
	{
		Play.Run ("click " + Cloud4);
		Play.Run ("click " + Unlock + "AskFriendButton");
		Play.Run ("click " + Invite + "InvitButton");
	}

	string Inbox (string facebookId)
	{
		string file = Path.Combine (world, "servers", "appcenter", "inbox", facebookId + ".json");
		// An empty string for a missing inbox lets Contains and DoesNotContain still be used.
		return File.Exists (file) ? File.ReadAllText (file) : "";
	}

	static string Price ()
	{
		return Text (Unlock + "BuyButton/PriceLabel");
	}

	[Fact]
	public void OpeningTheGateShowsItsPriceAndBuyingItOpensItOnTheMap ()
	{
		Menu ("me", null, 700, Sam);
		Play.Run ("click " + Cloud4);
		// With one answer, the price is 400; buying it leaves 700 - 400 = 300.
		Assert.Equal ("400", Price ());
		Assert.NotNull (GameObject.Find (Unlock + "Friend1/AvatarTexture"));
		Play.Run ("click " + Unlock + "BuyButton");
		Assert.Equal (300, Player.SoftCredit);
		Assert.True (Player.IsGateUnlocked (4));
		Play.Run ("click " + Popups + "GatePopup(Clone)/Popup/CloseButton");
		Assert.NotNull (GameObject.Find (Cloud4 + "/UnlockGate"));
		Play.Run ("frames 60");
		// The unlock marker on the map is gone after 60 frames.
		Assert.Null (GameObject.Find (Cloud4 + "/UnlockGate"));
	}

	[Fact]
	public void ClosingTheGatePopupReleasesTheFriendsPictures ()
	{
		Menu ("me", null, 700, Sam, Lena);
		Play.Run ("click " + Cloud4);
		Texture first = GameObject.Find (Unlock + "Friend1/AvatarTexture").GetComponent<UITexture> ().mainTexture;
		Texture second = GameObject.Find (Unlock + "Friend2/AvatarTexture").GetComponent<UITexture> ().mainTexture;
		Assert.True (first != null && second != null);
		Play.Run ("click " + Unlock + "CloseButton");
		Play.Run ("frames 1");
		// Unity's overloaded == reports destroyed objects as null. This shows the textures held
		// before closing were destroyed.
		Assert.True (first == null && second == null);
	}

	[Fact]
	public void TheGateCostsAFifthLessPerAnswerAndTooFewCreditsOpenTheStoreInstead ()
	{
		Menu ("two answers", null, 700, Sam, Lena);
		Play.Run ("click " + Cloud4);
		// Each answer takes 100 off the 500 base price: two answers give 500 - 2 × 100 = 300.
		Assert.Equal ("300", Price ());

		Menu ("no answer", null, 499);
		Play.Run ("click " + Cloud4);
		Assert.Equal ("500", Price ());
		object store = null;
		Play.Menu.dispatcher.AddListener (PopupEvents.DisplayInAppPopup, (IEvent evt) => store = evt.data);
		Play.Run ("click " + Unlock + "BuyButton");
		// With 499 credits, the 500 price is not met. The store opens with 4 as its event data,
		// and nothing is spent.
		Assert.Equal (4, store);
		Assert.Equal (499, Player.SoftCredit);
		Assert.False (Player.IsGateUnlocked (4));
	}

	[Fact]
	public void AskingFriendsLogsInThenInvitingSendsAGateRequestToEachPlayerAndAnAppRequestToAll ()
	{
		Menu ("me");
		Play.Run ("click " + Cloud4);
		Play.Run ("click " + Unlock + "AskFriendButton");
		Assert.True (FB.IsLoggedIn);
		string[] names = GameObject.Find (Invite + "ScrollView").GetComponentsInChildren<UILabel> ().Select (l => l.text).ToArray ();
		Assert.Equal (new[] { "Sam Durand", "Lena Weber", "Tom Baker", "Ines Costa" }, names);
		Play.Run ("click " + Invite + "InvitButton");
		Assert.Null (GameObject.Find (Popups + "InviteFriendPopup(Clone)"));
		// Only the friends who play receive a type 100 message. The app request line names every
		// listed friend.
		Assert.Contains ("{\"type\":100,\"data\":null,\"sender\":\"" + Alex + "\"}", Inbox (Sam));
		Assert.Contains ("\"type\":100", Inbox (Lena));
		Assert.DoesNotContain ("\"type\":100", Inbox (Tom));
		string request = FB.Posted.Last ();
		Assert.StartsWith ("apprequest ", request);
		Assert.All (new[] { Sam, Lena, Tom, "10000005" }, id => Assert.Contains (id, request));
	}

	[Fact]
	public void FriendsAnswerGateRequestsAndThreeAnswersOpenTheGateByThemselves ()
	{
		// Tom asks; opening Alex's and Sam's menus answers the request with type 101 messages to
		// Tom's inbox.
		Menu ("tom", Tom);
		AskAllFriends ();
		Menu ("alex", Alex);
		Menu ("sam", Sam);
		Assert.Contains ("\"type\":101", Inbox (Tom));
		Menu ("tom", Tom);
		// Two answers are stored and only lower the price. The third answer, from Lena, unlocks
		// the gate, clears the stored ids and shows the gate popup.
		Assert.Equal (new[] { Alex, Sam }, Player.GateUnlockIds);
		Assert.False (Player.IsGateUnlocked (4));
		Play.Run ("click " + Cloud4);
		Assert.Equal ("300", Price ());

		Menu ("lena", Lena);
		Menu ("tom", Tom);
		Assert.True (Player.IsGateUnlocked (4));
		Assert.Empty (Player.GateUnlockIds);
		Assert.NotNull (GameObject.Find (Popups + "GatePopup(Clone)"));
	}

	[Fact]
	public void EnteringTheMenuSendsMyLevelToMyFriendsWhoSeeMyPictureThere ()
	{
		Menu ("alex", Alex);
		// Reloading the menu sends Alex's current level, 4, to the Sam id as a type 200 message.
		// Sam then sees a user picture on Cloud4 and none on Cloud3.
		Application.LoadLevel ("MenuScene");
		Play.Run ("frames 2");
		Assert.Contains ("{\"type\":200,\"data\":\"4\",\"sender\":\"" + Alex + "\"}", Inbox (Sam));
		Menu ("sam", Sam);
		Assert.NotNull (GameObject.Find (Cloud4 + "/Cloud/UserContainer"));
		Assert.Null (GameObject.Find ("MenuRoot/ScrollView/Levels/Cloud3/Cloud/UserContainer"));
	}
}
