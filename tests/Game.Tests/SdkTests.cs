using Boomlagoon.JSON;
using Branono;
using Branono.Services;
using Xunit;

public class SdkTests
{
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
}
