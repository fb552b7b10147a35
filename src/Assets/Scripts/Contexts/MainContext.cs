/*
 * Sets up the app's StrangeIoC MVCS context by filling the injection, command and mediation
 * binders in one pass. Services and models become injectable, event keys are mapped to the
 * commands they trigger, and views are paired with mediators. Some models are built up front
 * through Global.GetOrCreate and bound as values. Others are bound as classes that the framework
 * creates on demand.
 */
using UnityEngine;
using strange.extensions.context.impl;
using Branono;
using Branono.Services;

/// <summary>
/// Root context: injectables marked CrossContext here are also visible to other contexts.
/// </summary>
public class MainContext : MVCSContext
{
	/// <summary>
	/// The view is the MonoBehaviour that hosts this context; the base constructor drives startup.
	/// </summary>
	public MainContext(MonoBehaviour view) : base(view)
	{
	}
	
	/// <summary>
	/// Called by the framework during startup, so every injection commands and mediators need must
	/// be bound here before START is dispatched.
	/// </summary>
	protected override void mapBindings()
	{
		//Services
		injectionBinder.Bind<IInAppPurchaseService>().To(ServiceLocator.Instance.InAppPurchase).CrossContext();
		// ToSingleton on a type binding means one shared instance, created on first injection.
		injectionBinder.Bind<IInAppPurchaseServiceDelegate>().To<InAppPurchaseServiceDelegate>().ToSingleton().CrossContext();
		// The model instance is fetched now and bound as a value, so every injection receives that
		// same object.
		IInAppProductsModel iapModelInst = Global.GetOrCreate<InAppProductsModel>();
		injectionBinder.Bind<IInAppProductsModel>().To(iapModelInst).CrossContext();
        IInAppPacksModel packsModelInst = Global.GetOrCreate<InAppPacksModel>();
        injectionBinder.Bind<IInAppPacksModel>().To(packsModelInst).CrossContext();
		commandBinder.Bind(InAppPurchaseEvent.INITIALIZE).To<InAppPurchaseInitCommand>();
		commandBinder.Bind(InAppPurchaseEvent.GET_PRODUCTS).To<InAppPurchaseGetProductsCommand>();
		commandBinder.Bind(InAppPurchaseEvent.PRODUCT_BOUGHT).To<InAppPurchaseProductBoughtCommand>();
        commandBinder.Bind(DataEvents.UpdateVirtualGoods).To<UpdateVirtualGoodsCommand>();
		// Cloud
		injectionBinder.Bind<ICloudService>().To(CloudFactory.createCloudService()).ToSingleton();
		ICloudUserData cloudData = Global.GetOrCreate<UserDataModel>();
		injectionBinder.Bind<ICloudUserData>().To(cloudData).ToSingleton();
		commandBinder.Bind(CloudEvent.INITIALIZE).To<InitCloudCommand>();
		commandBinder.Bind(CloudEvent.PULL).To<CloudPullCommand>();
		commandBinder.Bind(CloudEvent.PUSH).To<CloudPushCommand>();
		// Player Data
		PlayerData pd = Global.GetOrCreate<PlayerData>("playerData");
		injectionBinder.Bind<IPlayerData>().ToValue(pd).ToSingleton();
		commandBinder.Bind(DataEvents.LoadGameDatas).To<LoadGameDatasCommand>();
		commandBinder.Bind(DataEvents.SaveGameDatas).To<SaveGameDatasCommand>();
		// Tracker
		IParseTracker tracker = Global.GetOrCreate<ParseTracker>();
		injectionBinder.Bind<IParseTracker>().ToValue(tracker).ToSingleton();
		// FB Service
		injectionBinder.Bind<IFacebookAdapter>().To(ServiceLocator.Instance.Facebook);
		commandBinder.Bind(FBEvent.INIT).To<FBInitCommand>();
		commandBinder.Bind(FBEvent.LOGIN).To<FBLoginCommand>();
		// Monetization
		injectionBinder.Bind<IMediaDelegate>().To<MediaDelegate>().ToSingleton().CrossContext();
		IMediaModel mediaModelInst = Global.GetOrCreate<MediaModel>();
		injectionBinder.Bind<IMediaModel>().To(mediaModelInst).ToSingleton().CrossContext();
		commandBinder.Bind(MediaEvent.INITIALIZE).To<InitMediaCommand>();
		commandBinder.Bind(MediaEvent.LOAD_INTERSTITIAL).To<LoadInterstitialCommand>();
		commandBinder.Bind(MediaEvent.APPCENTER_REFRESH).To<RequestAppCenterForMediaDatasCommand>();
		//Adjust
		injectionBinder.Bind<IAdjustModel>().To<AdjustModel>().ToSingleton().CrossContext();
		commandBinder.Bind(AdjustEvent.TRACK_PRODUCT).To<AdjustTrackProductCommand>();
		injectionBinder.Bind<ILevelList>().To<LevelList>().ToSingleton().CrossContext();
		commandBinder.Bind(DataEvents.RequestAppcenterForLeveldatas).To<RequestAppCenterForLevelDatasCommand>();
		injectionBinder.Bind<IItemList>().To<ItemList>().ToSingleton().CrossContext();
		commandBinder.Bind(DataEvents.RequestAppcenterForItemsdatas).To<RequestAppCenterForItemsDatasCommand>();
		injectionBinder.Bind<IBalancingData>().To<BalancingData> ().ToSingleton ().CrossContext ();
		commandBinder.Bind (DataEvents.RequestAppcenterForBalancingdatas).To<RequestAppCenterForBalancingDatasCommand> ();
		injectionBinder.Bind<INightmareData>().To<NightmareData> ().ToSingleton ().CrossContext ();
		commandBinder.Bind (DataEvents.RequestAppcenterForNightmaredatas).To<RequestAppCenterForNightmareDatasCommand> ();

		// Notification
		injectionBinder.Bind<INotificationService>().To(ServiceLocator.Instance.Notification);
		commandBinder.Bind(NotificationEvent.CREATE_WELCOME_PROCESS).To<CreateWelcomeProcessCommand>();
		//Video
        commandBinder.Bind(VideoEvent.Initialize).To<InitializeVideoCommand>();

		//friends
		injectionBinder.Bind<IFriendList>().ToValue(new FriendList()).ToSingleton().CrossContext();
		
		// Views
		mediationBinder.Bind<LoadingView>().To<LoadingMediator>();
		mediationBinder.Bind<FacebookConnectView>().To<FacebookConnectMediator>();
		
		// Bound last: START fires after mapBindings returns, so MainInitCommand can inject
		// anything bound above.
		commandBinder.Bind(strange.extensions.context.api.ContextEvent.START).To<MainInitCommand>();
	}
}
