using Boomlagoon.JSON;
using Branono;
using Branono.Services;
using Xunit;

public class SdkTests
{
	static string Send (bool post, string path, AppCenterVariables variables = null)
	{
		string answer = null;
		HttpServiceComponent http = HttpServiceComponent.Create ("Test", r => answer = (string)r, e => answer = e);
		if (post)
			ServiceLocator.Instance.AppCenter.Post (http, path, variables);
		else
			ServiceLocator.Instance.AppCenter.Get (http, path, string.Empty, string.Empty);
		return answer;
	}

	[Fact]
	public void StorageKeepsWhatWasSavedAcrossANewInstance ()
	{
		Play.Start ();
		JSONObject saved = new JSONObject ();
		saved ["softCredit"] = "120";
		StorageFactory.createPersistentData ("UserData", true).Save (saved);
		Play.Start (true);
		IStorage storage = StorageFactory.createPersistentData ("UserData", true);
		Assert.True (storage.Load ());
		Assert.Equal ("120", storage.JsonData ["softCredit"].Str);
		Assert.False (StorageFactory.createPersistentData ("Unsaved").Load ());
	}

	[Fact]
	public void CloudPullGivesBackThePushedSave ()
	{
		Play.Start ();
		UserDataModel userData = Global.GetOrCreate<UserDataModel> ();
		userData.UserData.Save (Global.GetOrCreate<PlayerData> ("playerData").ToJson ());
		userData.Version++;
		userData.Save ();
		ICloudService cloud = CloudFactory.createCloudService ();
		cloud.UserData = userData;
		cloud.Device = "device";
		cloud.SocialID = "10000000";
		cloud.AppPath = "spacedog";
		JSONObject pulled = null;
		cloud.AddRequestBack (new CloudRequest (CloudConsts.RequestTypePush, r => true), true);
		cloud.AddRequestBack (new CloudRequest (CloudConsts.RequestTypePull, r => { pulled = r; return true; }), true);
		Assert.Equal (1, (int)pulled.GetNumber ("version"));
		Assert.Equal (userData.UserData.JsonData.ToString (), pulled.GetObject ("data").ToString ());
	}

	[Fact]
	public void LocalisationGivesTheTextOrTheKey ()
	{
		Play.Start ();
		Assert.Equal ("Cockpit 1", ServiceLocator.Instance.Localization.Get ("Cockpit1"));
		Assert.Equal ("NoSuchKey", ServiceLocator.Instance.Localization.Get ("NoSuchKey"));
	}

	[Fact]
	public void InboxMessageReachesOnlyThatFriend ()
	{
		Play.Start ();
		AppCenterVariables message = new AppCenterVariables (string.Empty);
		message.Add ("message", "{\"type\":0,\"data\":\"\",\"sender\":\"10000000\"}");
		Send (true, "inbox/post/10000001", message);
		Assert.Equal ("[]", Send (false, "inbox/get/10000002"));
		JSONArray inbox = JSONArray.Parse (Send (false, "inbox/get/10000001"));
		Assert.Equal ("10000000", inbox [0].Obj ["sender"].Str);
		Assert.Equal ("[]", Send (false, "inbox/get/10000001"));
	}
}
