/*
 * Sets up the menu scene's StrangeIoC MVCS context. mapBindings binds interfaces to scene
 * components, shared models and service instances, and attaches a mediator type to each view type.
 * It also maps each event to the command that runs when that event is dispatched on the context
 * dispatcher. Mediators such as UnlockGatePopupMediator and SettingMediator rely on these maps,
 * because their requests reach data only through the commands bound here. Scene components are
 * located by GameObject name, so the menu scene must contain objects named "Input", "Transition"
 * and "Sound" before the context starts.
 */
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.command.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using Branono;


public class MenuContext : MVCSContext
{
	/// <summary>
	/// Passes the root view to the base context, whose startup sequence calls mapBindings, so the
	/// constructor body needs no work of its own.
	/// </summary>
	public MenuContext (MonoBehaviour view) : base(view)
	{

	}
	
	protected override void mapBindings ()
	{
		// Stores this context's injection binder in a static on EngineBehaviour, so code outside
		// this context's injection can reach the same bindings; each new MenuContext overwrites
		// it.
		EngineBehaviour.injectionBinder = injectionBinder;
		
		//INPUT CONTROL
		IInputController inputController = GameObject.Find ("Input").GetComponent<InputController> ();
		// ToValue with ToSingleton hands every injection of IInputController this one scene
		// component. GameObject.Find returns null when no object has the given name, and
		// GetComponent on that null then throws during startup; the same holds for Transition and
		// Sound.
		injectionBinder.Bind<IInputController> ().ToValue (inputController).ToSingleton();
		
		//TRANSITION
		ITransition transitionController = GameObject.Find ("Transition").GetComponent<TransitionController>();
		injectionBinder.Bind<ITransition> ().ToValue (transitionController).ToSingleton();
		
		//SOUND
		ISoundManager soundManager = GameObject.Find ("Sound").GetComponent<SoundManager> ();
		injectionBinder.Bind<ISoundManager> ().ToValue (soundManager).ToSingleton();

		InAppList productList = new InAppList ();
		// AddDefaultParams runs before the binding, so the list every consumer receives already
		// holds its defaults.
		productList.AddDefaultParams ();
		injectionBinder.Bind<IInAppList>().ToValue(productList).ToSingleton();
		
		IPlayerData persistentData = Global.GetOrCreate<PlayerData>("playerData");		
		injectionBinder.Bind<IPlayerData>().ToValue(persistentData).ToSingleton();
		
		//PARSE TRACKING
		IParseTracker parseTracking = Global.GetOrCreate<ParseTracker>();
		injectionBinder.Bind<IParseTracker> ().ToValue (parseTracking).ToSingleton();

		
		//FACEBOOK-MODE
		injectionBinder.Bind<Branono.Services.IFacebookAdapter>().To (Branono.ServiceLocator.Instance.Facebook);
		// Each dispatch of one of these FBEvent values on the context dispatcher creates and runs
		// its bound command, which can inject the Facebook adapter bound just above.
		commandBinder.Bind (FBEvent.LOGIN).To<FBLoginCommand> ();
		commandBinder.Bind (FBEvent.LOGOUT).To<FBLogoutCommand> ();
		commandBinder.Bind (FBEvent.API).To<FBApiCommand>();
		commandBinder.Bind (FBEvent.OG).To<FBOpenGraphCommand>();
		commandBinder.Bind (FBEvent.APP_REQUEST).To<FBAppRequestCommand>();

		ILevelData levelData = Global.GetOrCreate<LevelData> ("levelData");
		injectionBinder.Bind<ILevelData>().ToValue(levelData).ToSingleton();

		//VIEW-MEDIATION
		mediationBinder.Bind<MenuPopupContainerView> ().To<MenuPopupContainerMediator>();
		mediationBinder.Bind<MenuView> ().To<MenuMediator> ();
		mediationBinder.Bind<NewChallengeInfoPopupView> ().To<NewChallengeInfoPopupMediator> ();
		mediationBinder.Bind<NewNightmareInfoPopupView> ().To<NewNightmareInfoPopupMediator> ();
		
		mediationBinder.Bind<InboxView> ().To<InboxMediator> ();
		
		mediationBinder.Bind<MenuCloudView> ().To<MenuCloudMediator> ();
		
		mediationBinder.Bind<CloudContainerView> ().To<CloudContainerMediator> ();
		
		mediationBinder.Bind<DailyChallengeController> ().To<DailyChallengeMediator> ();
		
		mediationBinder.Bind<MenuFTUView> ().To<MenuFTUMediator> ();

		mediationBinder.Bind<RatePopupView> ().To<RatePopupMediator> ();
		
		mediationBinder.Bind<ChallengePopupView> ().To<ChallengePopupMediator> ();
		
		mediationBinder.Bind<GarageView> ().To<GarageMediator> ();
		
		// SettingMediator's dispatches land on the commands bound under SETTINGS, such as
		// InitializeSettings on InitSettingsCommand and UpdateStateMusic on
		// SwapMusicSettingCommand.
		mediationBinder.Bind<SettingView> ().To<SettingMediator> ();
		
		mediationBinder.Bind<HomeContentView> ().To<HomeContentMediator> ();
		mediationBinder.Bind<InviteFriendsView> ().To<InviteFriendMediator> ();
		
		mediationBinder.Bind<GatePopupView> ().To<GatePopupMediator>();

		mediationBinder.Bind<NewItemPopupView> ().To<NewItemPopupMediator> ();

		mediationBinder.Bind<HUDHomeTipsView> ().To<HUDHomeTipsMediator> ();
		mediationBinder.Bind<HUDHomeLifeView> ().To<HUDHomeLifeMediator> ();
		mediationBinder.Bind<HUDHomeCreditView> ().To<HUDHomeCreditMediator> ();
		mediationBinder.Bind<HUDHomeStarsView> ().To<HUDHomeStarsMediator> ();
		mediationBinder.Bind<HUDHomeShopView> ().To<HUDHomeShopMediator> ();
		mediationBinder.Bind<HUDHomeSettingsView> ().To<HUDHomeSettingsMediator> ();
		
		mediationBinder.Bind<InAppView> ().To<InAppMediator> ();
		mediationBinder.Bind<InAppProductView> ().To<InAppProductMediator> ();
		
		mediationBinder.Bind<FacebookConnectView> ().To<FacebookConnectMediator> ();

		// Pairs the unlock-gate popup with its mediator. The mediator's RefreshDataUnlockPopup and
		// GetBalancingData requests run InitUnlockGateValuesCommand and GetBalancingDataCommand,
		// and its relayed buy click runs BuyGateCommand.
		mediationBinder.Bind<UnlockGatePopupView> ().To<UnlockGatePopupMediator> ();

		mediationBinder.Bind<LikePafView> ().To<LikePafMediator> ();
		
		mediationBinder.Bind<FacebookSuccessView> ().To<FacebookSuccessMediator> ();
		
		
		//COMMAND
		commandBinder.Bind (SoundEvents.PLAY_MUSIC).To<PlayMusicCommand> ();
		commandBinder.Bind (SoundEvents.PLAY_SOUND).To<PlaySoundCommand> ();
		
		commandBinder.Bind (SoundEvents.UPDATE_SETTINGS).To<UpdateSoundSettingsCommand> ();
		
		commandBinder.Bind (PopupEvents.FacebookLikeOrRateIt).To<VisitFanPageCommand> ();

		commandBinder.Bind (PopupEvents.LikeOrRateCommand).To<DisplayLikeOrRatePopupCommand> ();
		commandBinder.Bind (PopupEvents.SetDisplayLikePaf).To<SetDisplayLikePafCommand> ();

		commandBinder.Bind (PopupEvents.ExecuteCommandLaunchGame).To<LaunchGameCommand> ();
		commandBinder.Bind (PopupEvents.GetLevelData).To<GetLevelCommand> ();
		commandBinder.Bind (PopupEvents.GetStarChallengeData).To<GetStarByLevelCommand> ();
		
		//SHOP
		commandBinder.Bind (DataEvents.BuyLifeCommand).To<BuyLifeCommand> ();
		commandBinder.Bind (DataEvents.GetSoftCredit).To<GetSoftCreditCommand> ();
		commandBinder.Bind (DataEvents.GetHardCredit).To<GetHardCreditCommand> ();
		commandBinder.Bind (DataEvents.GetStars).To<GetStarsCommand> ();
		commandBinder.Bind (DataEvents.UpdateVirtualGoods).To<UpdateVirtualGoodsCommand> ();
		// AutoUnlockGate and BuyGate run different commands: UnlockGatePopupMediator dispatches
		// BuyGate for a purchase from the popup, while AutoUnlockGate maps to UnlockGateCommand.
		commandBinder.Bind (DataEvents.AutoUnlockGate).To<UnlockGateCommand> ();
		commandBinder.Bind (DataEvents.BuyGate).To<BuyGateCommand> ();
		
		commandBinder.Bind (DataEvents.GetBalancingData).To<GetBalancingDataCommand> ();
		commandBinder.Bind (DataEvents.SendLevel).To<SendLevelCommand> ();
		
		//GARAGE
		commandBinder.Bind (GarageEvents.GetItemList).To<GetItemListCommand> ();
		commandBinder.Bind (GarageEvents.GetPurchasedItems).To<GetPurchasedItemsCommand> ();
		commandBinder.Bind (GarageEvents.GetEquipmentCommand).To<GetEquipmentCommand> ();
		
		commandBinder.Bind (GarageEvents.GetStarCount).To<GetStarCountCommand> ();
		
		commandBinder.Bind (GarageEvents.UpgradeItem).To<UpgradeItemCommand> ();
		
		commandBinder.Bind (GarageEvents.ValidateItem).To<ValidateItemCommand> ();
		commandBinder.Bind (GarageEvents.AccelerateItem).To<AccelerateItemCommand> ();
		
		commandBinder.Bind (GarageEvents.BuyItem).To<BuyItemCommand> ();
		
		commandBinder.Bind (GarageEvents.SetViewedItem).To<SetViewedItemCommand> ();
		commandBinder.Bind (GarageEvents.GetViewedItems).To<GetViewedItemsCommand> ();
		commandBinder.Bind (GarageEvents.HasNewItem).To<HasNewItemCommand> ();
		
		//POPUP
		commandBinder.Bind (PopupEvents.NewItemCommand).To<HasNewItemPopupCommand> ();
		
		//SETTINGS
		commandBinder.Bind (PopupEvents.InitializeSettings).To<InitSettingsCommand> ();
		// Music and sound-effect toggles run swap commands, and SettingMediator updates its view
		// only from RefreshStateMusic or RefreshStateSoundFx events.
		commandBinder.Bind (PopupEvents.UpdateStateMusic).To<SwapMusicSettingCommand> ();
		commandBinder.Bind (PopupEvents.UpdateStateSoundFx).To<SwapSoundSettingCommand> ();
		commandBinder.Bind (PopupEvents.OpenURLFacebook).To<VisitFacebookCommand> ();
		commandBinder.Bind (PopupEvents.OpenURLTwitter).To<VisitTwitterCommand> ();
		
		commandBinder.Bind (PopupEvents.UpdateFacebookConnection).To<UpdateFacebookConnectionCommand> ();
		
		// The unlock popup requests its values through RefreshDataUnlockPopup. Its friend and
		// nightmare slots update only from RefreshFriendsGatePopup and RefreshNightmareGatePopup,
		// which are not bound to commands here but are listened to by the mediator.
		commandBinder.Bind (PopupEvents.RefreshDataUnlockPopup).To<InitUnlockGateValuesCommand> ();
		
		commandBinder.Bind (PopupEvents.AskFriendCommand).To<AskFriendCommand> ();
		
		commandBinder.Bind (PopupEvents.NewChallengeInfoCommand).To<NewChallengeInfoCommand> ();

		commandBinder.Bind (PopupEvents.pushFBCommand).To<DisplayPushPopupCommand> ();
		
		//FIRST CONNEXION
		commandBinder.Bind (PopupEvents.FirstConnexionFBCommand).To<FirstConnexionCommand>();

		
		
		//CLOUD == START ==============================================
		
		injectionBinder.Bind<Branono.Services.ICloudService> ().To (Branono.Services.CloudFactory.createCloudService ()).ToSingleton ();
		
		// Global.GetOrCreate supplies the cloud user-data model. When it constructs a
		// UserDataModel, that constructor loads the persistent "UserData" store at this point in
		// startup.
		Branono.Services.ICloudUserData userData = Global.GetOrCreate<UserDataModel> ();
		injectionBinder.Bind<Branono.Services.ICloudUserData> ().To (userData).ToSingleton ();
		
		//START COMMAND CLOUD - Events
		
		commandBinder.Bind (CloudEvent.INITIALIZE).To<InitCloudCommand> ();
		// Cloud authentication, push and pull each run a command. These commands can use the
		// ICloudService singleton, which CloudFactory created once, while the bindings were being
		// mapped.
		commandBinder.Bind (CloudEvent.AUTH).To<CloudAuthCommand> ();
		commandBinder.Bind (CloudEvent.UNAUTH).To<CloudUnauthCommand> ();
		commandBinder.Bind (CloudEvent.PUSH).To<CloudPushCommand> ();
		commandBinder.Bind (CloudEvent.PULL).To<CloudPullCommand> ();
		
		commandBinder.Bind (DataEvents.LoadGameDatas).To<LoadGameDatasCommand> ();
		commandBinder.Bind (DataEvents.SaveGameDatas).To<SaveGameDatasCommand> ();
		
		//END CLOUD ==========================================================
		
		
		// INBOX
		commandBinder.Bind (InboxEvents.GetContentRequest).To<GetInboxCommand> ();
		// Both the inbox request and its success event are bound to commands, so dispatching
		// GetContentSuccess runs UpdateInboxCommand.
		commandBinder.Bind (InboxEvents.GetContentSuccess).To<UpdateInboxCommand> ();
		
		commandBinder.Bind (InboxEvents.GetFriendsRequest).To<GetInboxFriendsCommand> ();
		
		commandBinder.Bind (InboxEvents.InviteFriendsRequest).To<InviteFriendsCommand> ();

		commandBinder.Bind (InboxEvents.SendDataRequest).To<SendInboxCommand> ();
		
		
		
		// Inapp-Purchase
		injectionBinder.Bind<Branono.IInAppPurchaseService> ().To (Branono.ServiceLocator.Instance.InAppPurchase);
		injectionBinder.Bind<IInAppPurchaseServiceDelegate> ().To<InAppPurchaseServiceDelegate> ().ToSingleton ();
		
		// Products and packs models come from Global.GetOrCreate. A freshly built
		// InAppProductsModel starts with an empty list and dictionary, so lookups return null
		// until entries are added.
		IInAppProductsModel productsModel = Global.GetOrCreate<InAppProductsModel> ();
		injectionBinder.Bind<IInAppProductsModel> ().To (productsModel);
		
		IInAppPacksModel packsModel = Global.GetOrCreate<InAppPacksModel> ();
		injectionBinder.Bind<IInAppPacksModel> ().To (packsModel);
		
		commandBinder.Bind(InAppPurchaseEvent.INITIALIZE).To<InAppPurchaseInitCommand>();
		commandBinder.Bind(InAppPurchaseEvent.BUY_PRODUCT).To<InAppPurchaseBuyProductCommand>();
		commandBinder.Bind(InAppPurchaseEvent.PRODUCT_BOUGHT).To<InAppPurchaseProductBoughtCommand>();
		commandBinder.Bind(InAppPurchaseEvent.GET_PRODUCTS).To<InAppPurchaseGetProductsCommand>();
		
		commandBinder.Bind(RequestEvent.PRODUCTS_LIST).To<RequestProductsListCommand>();
		commandBinder.Bind(RequestEvent.PRODUCT).To<RequestProductCommand>();
		commandBinder.Bind(RequestEvent.PACKS_LIST).To<RequestPacksListCommand>();
		commandBinder.Bind(RequestEvent.PACK).To<RequestPackCommand>();
		
		// Interstitial and banner ads and Adjust tracking run as commands, so code requests them
		// by dispatching these events on the context dispatcher.
		commandBinder.Bind(MediaEvent.LOAD_INTERSTITIAL).To<LoadInterstitialCommand>();
		commandBinder.Bind(MediaEvent.SHOW_INTERSTITIAL).To<ShowInterstitialCommand>();
		commandBinder.Bind(MediaEvent.SHOW_BANNER).To<ShowBannerCommand>();
		
		commandBinder.Bind(AdjustEvent.TRACK_EVENT).To<AdjustTrackEventCommand>();
		commandBinder.Bind(AdjustEvent.TRACK_LEVEL).To<AdjustTrackLevelCommand>();
		commandBinder.Bind(AdjustEvent.TRACK_PRODUCT).To<AdjustTrackProductCommand>();


		//Native UI
		injectionBinder.Bind<Branono.Views.INativeUI> ().To(Branono.Views.NativeUIFactory.createAlertViewUtils ()).ToSingleton ();


	}
}
