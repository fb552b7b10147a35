using Boomlagoon.JSON;
using Branono;
using Branono.Services;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

public class SdkTests
{
	class PurchaseContext : MVCSContext
	{
		public PurchaseContext () : base (new GameObject ("Store").AddComponent<ContextView> ())
		{
		}

		protected override void mapBindings ()
		{
			injectionBinder.Bind<IInAppPurchaseService> ().To (ServiceLocator.Instance.InAppPurchase);
			injectionBinder.Bind<IInAppPurchaseServiceDelegate> ().To<InAppPurchaseServiceDelegate> ().ToSingleton ();
			injectionBinder.Bind<IInAppProductsModel> ().To (Global.GetOrCreate<InAppProductsModel> ());
			injectionBinder.Bind<IInAppPacksModel> ().To (Global.GetOrCreate<InAppPacksModel> ());
			injectionBinder.Bind<IPlayerData> ().ToValue (Global.GetOrCreate<PlayerData> ("playerData"));
			injectionBinder.Bind<IParseTracker> ().ToValue (Global.GetOrCreate<ParseTracker> ());
			commandBinder.Bind (InAppPurchaseEvent.INITIALIZE).To<InAppPurchaseInitCommand> ();
			commandBinder.Bind (InAppPurchaseEvent.GET_PRODUCTS).To<InAppPurchaseGetProductsCommand> ();
			commandBinder.Bind (InAppPurchaseEvent.BUY_PRODUCT).To<InAppPurchaseBuyProductCommand> ();
			commandBinder.Bind (InAppPurchaseEvent.PRODUCT_BOUGHT).To<InAppPurchaseProductBoughtCommand> ();
			commandBinder.Bind (DataEvents.UpdateVirtualGoods).To<UpdateVirtualGoodsCommand> ();
		}
	}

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
	public void UnpaidPurchaseLeavesTheWalletAsItWas ()
	{
		Play.Start ();
		PlayerData player = Global.GetOrCreate<PlayerData> ("playerData");
		PurchaseContext store = new PurchaseContext ();
		store.dispatcher.Dispatch (InAppPurchaseEvent.INITIALIZE);
		store.dispatcher.Dispatch (InAppPurchaseEvent.GET_PRODUCTS);
		store.dispatcher.Dispatch (InAppPurchaseEvent.BUY_PRODUCT, "com.branono.spacedog3.creditspack1");
		Assert.Equal (0, player.SoftCredit);
		Assert.False (player.IsPayingUser);
		ServiceLocator.Instance.InAppPurchase.Pays = true;
		store.dispatcher.Dispatch (InAppPurchaseEvent.BUY_PRODUCT, "com.branono.spacedog3.creditspack1");
		Assert.Equal (1000, player.SoftCredit);
		Assert.True (player.IsPayingUser);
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
