/*
 * Tests the loading screen and startup: where Play leads new and returning players, and login from
 * the connect button and the help popup. Also covers a cancelled login, and how saves move between
 * local files and the cloud copy kept in a servers folder under the data path. Each test opens
 * through Play. Open with keepData acts as a restart on the same device, and deleting the local
 * files acts as a new device on the same account.
 */
using System.IO;
using Branono;
using Branono.Services;
using UnityEngine;
using Xunit;
using static Play;

public class StartTests
{
	const string Buttons = "LoadingScene/ButtonGroup/";

	static ICloudService Cloud { get { return CloudFactory.createCloudService (); } }

	/// <summary>
	/// Directory.GetFiles lists only top-level files, so the servers folder survives and a new
	/// device still finds the cloud copy.
	/// </summary>
	static void NewDevice ()
	{
		foreach (string file in Directory.GetFiles (Engine.DataPath))
			File.Delete (file);
		Open (true);
	}

	static string SceneAfterPlay ()
	{
		// One frame after the click is enough for the scene switch being checked.
		Play.Run ("click " + Buttons + "PlayButton");
		Play.Run ("frames 1");
		return Engine.CurrentScene;
	}

	[Fact]
	public void NewPlayerGetsDataAndPlayOpensTheFTUScene ()
	{
		Open ();
		Assert.True (Shown (Buttons + "PlayButton"));
		Assert.True (Shown (Buttons + "ConnectButton"));
		Assert.True (Main.injectionBinder.GetInstance<IBalancingData> ().IsFilled);
		// A new player has three notifications scheduled by startup.
		Assert.Equal (3, ServiceLocator.Instance.Notification.Scheduled.Count);
		Assert.Equal ("FTUScene", SceneAfterPlay ());
	}

	[Fact]
	public void SavedProgressIsBackAfterARestartAndPlayOpensTheMenu ()
	{
		Open ();
		Player.UpdateSoftCredit (120);
		Player.CurrentStateFTU = FTUState.StateEND;
		Main.dispatcher.Dispatch (DataEvents.SaveGameDatas);
		Open (true);
		Assert.Equal (120, Player.SoftCredit);
		Assert.Equal ("MenuScene", SceneAfterPlay ());
	}

	[Fact]
	public void LoginFromTheLoadingScreenOnASecondDevicePullsBackASavePushedBeforeItsOwnSaves ()
	{
		Open ();
		Play.Run ("click " + Buttons + "ConnectButton");
		Player.UpdateSoftCredit (300);
		Main.dispatcher.Dispatch (DataEvents.SaveGameDatas);
		// The server copy's path is taken before Open picks a new data path. It is then moved into
		// that path, so the second device finds a save pushed before it had saved anything.
		string servers = Path.Combine (Engine.DataPath, "servers");
		Open ();
		Directory.Move (servers, Path.Combine (Engine.DataPath, "servers"));
		// Three local saves before login; the login must still bring back 300 instead of the local
		// 0.
		for (int i = 0; i < 3; i++)
			Main.dispatcher.Dispatch (DataEvents.SaveGameDatas);
		Assert.Equal (0, Player.SoftCredit);
		Play.Run ("click " + Buttons + "ConnectButton");
		Assert.False (Shown (Buttons + "ConnectButton"));
		Assert.Equal (300, Player.SoftCredit);
		Main.dispatcher.Dispatch (DataEvents.SaveGameDatas);
		// A third device with no local files but the same server folder logs in and gets 300.
		NewDevice ();
		Play.Run ("click " + Buttons + "ConnectButton");
		Assert.Equal (300, Player.SoftCredit);
	}

	[Fact]
	public void LoginFromTheConnectPopupStartsTheCloudAndNamesThePlayer ()
	{
		Open ();
		Play.Run ("click " + Buttons + "HelpButton");
		Play.Run ("click PushFBPopup(Clone)/Popup/FacebookButton");
		Assert.False (Shown ("PushFBPopup(Clone)"));
		Assert.False (Shown (Buttons + "ConnectButton"));
		Assert.Equal (FB.UserId, Cloud.SocialID);
		Assert.Equal ("Alex Martin", ServiceLocator.Instance.Facebook.Name);
	}

	[Fact]
	public void CancelledLoginLeavesTheCloudAlone ()
	{
		Open ();
		FB.CancelLogin = true;
		Play.Run ("click " + Buttons + "ConnectButton");
		Play.Run ("click " + Buttons + "HelpButton");
		Play.Run ("click PushFBPopup(Clone)/Popup/FacebookButton");
		Assert.True (Shown (Buttons + "ConnectButton"));
		Assert.Null (Cloud.SocialID);
		Assert.Null (Cloud.UserData);
	}

	[Fact]
	public void RestartWithASessionPullsTheCloudSaveBeforeChoosingTheScene ()
	{
		Open ();
		Play.Run ("click " + Buttons + "ConnectButton");
		Player.CurrentStateFTU = FTUState.StateEND;
		Main.dispatcher.Dispatch (DataEvents.SaveGameDatas);
		// With both local saves gone, the menu can only be chosen if startup pulls the cloud copy
		// first.
		File.Delete (Path.Combine (Engine.DataPath, "UserData.json"));
		File.Delete (Path.Combine (Engine.DataPath, "CloudUserData.json"));
		Open (true);
		Assert.False (Shown (Buttons + "ConnectButton"));
		Assert.Equal ("MenuScene", SceneAfterPlay ());
	}

	[Fact]
	public void PullKeepsLocalProgressWhenTheServerCopyIsNotNewer ()
	{
		Open ();
		Play.Run ("click " + Buttons + "ConnectButton");
		Player.UpdateSoftCredit (100);
		Main.dispatcher.Dispatch (DataEvents.SaveGameDatas);
		Player.UpdateSoftCredit (5);
		// The server holds 100 from the save and local has 105; the pull keeps 105 because the
		// server copy is not newer.
		Main.dispatcher.Dispatch (CloudEvent.PULL);
		Assert.Equal (105, Player.SoftCredit);
	}
}
