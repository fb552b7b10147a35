using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Branono;
using Branono.Services;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

public class StartTests
{
	const string Buttons = "LoadingScene/ButtonGroup/";

	static void Start (bool keepData = false)
	{
		Play.Start (keepData);
		Play.Run ("frames 4");
	}

	static MVCSContext Main { get { return (MVCSContext)Context.firstContext; } }

	static PlayerData Player { get { return Global.GetOrCreate<PlayerData> ("playerData"); } }

	static ICloudService Cloud { get { return CloudFactory.createCloudService (); } }

	static bool Shown (string path)
	{
		return GameObject.Find (path) != null;
	}

	static void NewDevice ()
	{
		foreach (string file in Directory.GetFiles (Engine.DataPath))
			File.Delete (file);
		Start (true);
	}

	static string SceneAfterPlay ()
	{
		TextWriter console = Console.Error;
		StringWriter errors = new StringWriter ();
		Console.SetError (errors);
		try {
			Play.Run ("click " + Buttons + "PlayButton");
			Play.Run ("frames 1");
		} finally {
			Console.SetError (console);
		}
		return Engine.CurrentScene != Scenes.First ? Engine.CurrentScene : Regex.Match (errors.ToString (), "Scene '(\\w+)'").Groups [1].Value;
	}

	[Fact]
	public void NewPlayerGetsDataAndPlayOpensTheFTUScene ()
	{
		Start ();
		Assert.True (Shown (Buttons + "PlayButton"));
		Assert.True (Shown (Buttons + "ConnectButton"));
		Assert.True (Main.injectionBinder.GetInstance<IBalancingData> ().IsFilled);
		Assert.Equal (3, ServiceLocator.Instance.Notification.Scheduled.Count);
		Assert.Equal ("FTUScene", SceneAfterPlay ());
	}

	[Fact]
	public void SavedProgressIsBackAfterARestartAndPlayOpensTheMenu ()
	{
		Start ();
		Player.UpdateSoftCredit (120);
		Player.CurrentStateFTU = FTUState.StateEND;
		Main.dispatcher.Dispatch (DataEvents.SaveGameDatas);
		Start (true);
		Assert.Equal (120, Player.SoftCredit);
		Assert.Equal ("MenuScene", SceneAfterPlay ());
	}

	[Fact]
	public void LoginFromTheLoadingScreenPullsBackASavePushedBefore ()
	{
		Start ();
		Play.Run ("click " + Buttons + "ConnectButton");
		Player.UpdateSoftCredit (300);
		Main.dispatcher.Dispatch (DataEvents.SaveGameDatas);
		NewDevice ();
		Assert.Equal (0, Player.SoftCredit);
		Play.Run ("click " + Buttons + "ConnectButton");
		Assert.False (Shown (Buttons + "ConnectButton"));
		Assert.Equal (300, Player.SoftCredit);
	}

	[Fact]
	public void LoginFromTheConnectPopupStartsTheCloudAndNamesThePlayer ()
	{
		Start ();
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
		Start ();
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
		Start ();
		Play.Run ("click " + Buttons + "ConnectButton");
		Player.CurrentStateFTU = FTUState.StateEND;
		Main.dispatcher.Dispatch (DataEvents.SaveGameDatas);
		File.Delete (Path.Combine (Engine.DataPath, "UserData.json"));
		File.Delete (Path.Combine (Engine.DataPath, "CloudUserData.json"));
		Start (true);
		Assert.False (Shown (Buttons + "ConnectButton"));
		Assert.Equal ("MenuScene", SceneAfterPlay ());
	}

	[Fact]
	public void PullKeepsLocalProgressWhenTheServerCopyIsNotNewer ()
	{
		Start ();
		Play.Run ("click " + Buttons + "ConnectButton");
		Player.UpdateSoftCredit (100);
		Main.dispatcher.Dispatch (DataEvents.SaveGameDatas);
		Player.UpdateSoftCredit (5);
		Main.dispatcher.Dispatch (CloudEvent.PULL);
		Assert.Equal (105, Player.SoftCredit);
	}
}
