/*
 * Builds the dependency wiring for the game scene on the Strange IoC framework. Scene objects
 * found by name (Player, Input, Transition, Sound, and optionally GameController and
 * PopupContainer) have their components bound as singletons for their interfaces, each view type
 * is paired with its mediator, and event keys are mapped to the commands that handle them. Shared
 * models such as player and level data, the tracker, cloud and native services are bound
 * alongside, so every command or mediator created later receives the same instances. The commands
 * in this folder get their injected properties from these bindings when their event fires.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.command.api;
using Branono;
using Branono.Services;
using Branono.Views;
using GoogleAnalyticsV4;

public class GameContext : MVCSContext
{

    /// <summary>
    /// The view passed in becomes the context view; all setup happens in the base class, which
    /// leads to mapBindings, so this body stays empty.
    /// </summary>
    public GameContext (MonoBehaviour view) : base(view)
    {
		

    }

    /// <summary>
    /// Strange calls this while the context starts. Bindings are only registrations: a command is
    /// built and injected when its event is dispatched, so a command may be bound before the models
    /// it injects, such as IPlayerData further down.
    /// </summary>
    protected override void mapBindings()
    {
        // Publishes this context's binder through a static field on EngineBehaviour before
        // anything else is bound.
        EngineBehaviour.injectionBinder = injectionBinder;

        // Fetching Objects
        PlayerController PlayerController = GameObject.Find("Player").GetComponent<PlayerController>();
        // One PlayerController instance serves both IMovable and IGamePlayer, so movement code and
        // the revival commands' GamePlayer.Continue() act on the same object.
        injectionBinder.Bind<IMovable>().ToValue(PlayerController).ToSingleton();
        injectionBinder.Bind<IGamePlayer>().ToValue(PlayerController).ToSingleton();

        // The gauge sits on the same Player object; FreeRevivalCommand and RevivalBoneCommand
        // refill it through IGauge.
        GaugeController gaugeController = GameObject.Find("Player").GetComponent<GaugeController>();
        injectionBinder.Bind<IGauge>().ToValue(gaugeController).ToSingleton();

        // Input, Transition and Sound are looked up by exact GameObject name, so these objects
        // must exist in the scene under these names.
        InputController input = GameObject.Find("Input").GetComponent<InputController>();
        injectionBinder.Bind<IInputController>().ToValue(input).ToSingleton();


        ITransition transition = GameObject.Find("Transition").GetComponent<TransitionController>();
        injectionBinder.Bind<ITransition>().ToValue(transition).ToSingleton();


        // RevivalBoneCommand restarts the "gameTheme" music through this ISoundManager.
        ISoundManager soundManager = GameObject.Find("Sound").GetComponent<SoundManager>();
        injectionBinder.Bind<ISoundManager>().ToValue(soundManager).ToSingleton();

        // Setting game requirements
        if(GameObject.Find("GameController") != null)
        {
            // Bound only when a GameController object is in the scene; GameResultCommand,
            // RefreshRewardRecordCommand and RevivalBoneCommand inject IGameController, so they
            // need it present.
            GameView gameController = GameObject.Find("GameController").GetComponent<GameView>();
            injectionBinder.Bind<IGameController>().ToValue(gameController).ToSingleton();
        }


        if(GameObject.Find("PopupContainer") != null)
        {
            // Without a PopupContainer object both the container's mediator mapping and its
            // IPopupContainer binding are skipped; RevivalBoneCommand opens the in-app popup
            // through this binding.
            mediationBinder.Bind<GamePopupContainerView>().To<GamePopupContainerMediator>();
            GamePopupContainerView popupContainer = GameObject.Find("PopupContainer").GetComponent<GamePopupContainerView>();
            injectionBinder.Bind<IPopupContainer>().ToValue(popupContainer).ToSingleton();
        }


        // MEDIATORS
        mediationBinder.Bind<GameView>().To<GameMediator>();
        // Strange creates the paired mediator when an instance of each view registers with this
        // context.
        mediationBinder.Bind<FTUView>().To<FTUMediator>();
        mediationBinder.Bind<HUDGameView>().To<HUDGameMediator>();
        mediationBinder.Bind<HUDPauseView>().To<HUDPauseMediator>();
        mediationBinder.Bind<HUDBonusView>().To<HUDBonusMediator>();
        mediationBinder.Bind<CursorView>().To<CursorMediator>();
        mediationBinder.Bind<LevelView>().To<LevelMediator>();
        mediationBinder.Bind<WheelView>().To<WheelMediator>();
        mediationBinder.Bind<PausePopupView>().To<PauseMediator>();
        mediationBinder.Bind<RewardPopupView>().To<RewardPopupMediator>();
        mediationBinder.Bind<PopupEndGameView>().To<PopupEndGameMediator>();
        mediationBinder.Bind<SecondChanceView>().To<SecondChanceMediator>();
        mediationBinder.Bind<FTURetryView>().To<FTURetryMediator>();
        mediationBinder.Bind<ContinueMiniPopupView>().To<ContinueMiniPopupMediator>();
        mediationBinder.Bind<VideoRevivalMiniPopupView>().To<VideoRevivalMiniPopupMediator>();
        mediationBinder.Bind<InAppView>().To<InAppMediator>();
        mediationBinder.Bind<InAppProductView>().To<InAppProductMediator>();


        // Sound Commands
        commandBinder.Bind(SoundEvents.PLAY_MUSIC).To<PlayMusicCommand>();
        commandBinder.Bind(SoundEvents.PLAY_SOUND).To<PlaySoundCommand>();
        commandBinder.Bind(SoundEvents.UPDATE_SETTINGS).To<UpdateSoundSettingsCommand>();

        // Misc Commands
        commandBinder.Bind(PopupEvents.BoneRevivalCommand).To<RevivalBoneCommand>();
        // Each event key maps to one command type; on dispatch Strange builds the command, injects
        // its properties and runs Execute.
        commandBinder.Bind(PopupEvents.RestartGameCommand).To<RestartCommand>();
        commandBinder.Bind(PopupEvents.GetCostRevivalCommand).To<GetCostRevivalCommand>();
        commandBinder.Bind(PopupEvents.GameResultCommand).To<GameResultCommand>();
        commandBinder.Bind(DataEvents.GetHardCreditRevivalCommand).To<GetHardCreditRevivalCommand>();
        // PopupEvents.GetLevelData goes to GetLevelCommand, while HUDGameEvent.GetLevelData
        // further down goes to GetLevelDataCommand; the two keys are separate.
        commandBinder.Bind(PopupEvents.GetLevelData).To<GetLevelCommand>();
        commandBinder.Bind(PopupEvents.GetStarChallengeData).To<GetStarByLevelCommand>();
        commandBinder.Bind(PopupEvents.FreeRevival).To<FreeRevivalCommand>();
        // The end-game event leads to GoHomeCommand, which loads MenuScene.
        commandBinder.Bind(PopupEvents.EndGameCommand).To<GoHomeCommand>();
        commandBinder.Bind(PopupEvents.GetSoundsSettings).To<GetSoundSettingsCommand>();
        commandBinder.Bind(PopupEvents.UpdateStateMusic).To<SwapMusicSettingCommand>();
        commandBinder.Bind(PopupEvents.UpdateStateSoundFx).To<SwapSoundSettingCommand>();
        // The score record sent back is the greater of the stored record and the level's
        // configured distance.
        commandBinder.Bind(PopupEvents.GetScoreRecord).To<RefreshScoreRecordCommand>();
        commandBinder.Bind(PopupEvents.GetRewardRecord).To<RefreshRewardRecordCommand>();
        // Passing a checkpoint on the HUD triggers the checkpoint-challenge check.
        commandBinder.Bind(HUDGameEvent.PassCheckpoint).To<CheckChallengeChekpoint>();
       
        // The in-app product list is filled with its default parameters before being shared as a
        // singleton.
        InAppList inAppList = new InAppList();
        inAppList.AddDefaultParams();
        injectionBinder.Bind<IInAppList>().ToValue(inAppList).ToSingleton();

        // Player and level data come from Global.GetOrCreate under the keys "playerData" and
        // "levelData"; bound as singletons, every command in this context sees the same instances.
        IPlayerData playerDatas = Global.GetOrCreate<PlayerData>("playerData");
        injectionBinder.Bind<IPlayerData>().ToValue(playerDatas).ToSingleton();

        ILevelData levelData = Global.GetOrCreate<LevelData>("levelData");
        injectionBinder.Bind<ILevelData>().ToValue(levelData).ToSingleton();

        // Parse Tracker
        IParseTracker tracker = Global.GetOrCreate<ParseTracker>();
        injectionBinder.Bind<IParseTracker>().ToValue(tracker).ToSingleton();

        // Cloud Service
        injectionBinder.Bind<ICloudService>().To(CloudFactory.createCloudService()).ToSingleton();
        ICloudUserData userData = Global.GetOrCreate<UserDataModel>();
        injectionBinder.Bind<ICloudUserData>().To(userData).ToSingleton();

        // HUD-side requests for level data and the level record; GetLevelRecord casts the event's
        // data to an int level id.
        commandBinder.Bind(HUDGameEvent.GetLevelData).To<GetLevelDataCommand>();
        commandBinder.Bind(HUDGameEvent.GetRecord).To<GetLevelRecord>();

        // Cloud Commands
        commandBinder.Bind(CloudEvent.INITIALIZE).To<InitCloudCommand>();
        commandBinder.Bind(CloudEvent.PULL).To<CloudPullCommand>();
        commandBinder.Bind(CloudEvent.PUSH).To<CloudPushCommand>();

        // Data Commands
        commandBinder.Bind(DataEvents.LoadGameDatas).To<LoadGameDatasCommand>();
        commandBinder.Bind(DataEvents.SaveGameDatas).To<SaveGameDatasCommand>();

        // InApp Purchase
        commandBinder.Bind(InAppPurchaseEvent.BUY_PRODUCT).To<InAppPurchaseBuyProductCommand>();
        commandBinder.Bind(InAppPurchaseEvent.PRODUCT_BOUGHT).To<InAppPurchaseProductBoughtCommand>();
        commandBinder.Bind(InAppPurchaseEvent.GET_PRODUCTS).To<InAppPurchaseGetProductsCommand>();

        // Request
        commandBinder.Bind(RequestEvent.PRODUCTS_LIST).To<RequestProductsListCommand>();
        commandBinder.Bind(RequestEvent.PRODUCT).To<RequestProductCommand>();
        commandBinder.Bind(RequestEvent.PACKS_LIST).To<RequestPacksListCommand>();
        commandBinder.Bind(RequestEvent.PACK).To<RequestPackCommand>();

        // Virtual Goods
        commandBinder.Bind(DataEvents.UpdateVirtualGoods).To<UpdateVirtualGoodsCommand>();

        // Media Commands
        commandBinder.Bind(MediaEvent.CREATE_BANNER).To<CreateBannerCommand>();
        // DESTROY_BANNER is what GoHomeCommand and RestartCommand dispatch right after starting a
        // scene load.
        commandBinder.Bind(MediaEvent.DESTROY_BANNER).To<DestroyBannerCommand>();
        commandBinder.Bind(MediaEvent.SHOW_BANNER).To<ShowBannerCommand>();
        commandBinder.Bind(MediaEvent.HIDE_BANNER).To<HideBannerCommand>();

        // Analytics Commands
        commandBinder.Bind(AdjustEvent.TRACK_EVENT).To<AdjustTrackEventCommand>();
        commandBinder.Bind(AdjustEvent.TRACK_LEVEL).To<AdjustTrackLevelCommand>();
        commandBinder.Bind(AdjustEvent.TRACK_PRODUCT).To<AdjustTrackProductCommand>();

        // Native UI
        injectionBinder.Bind<INativeUI>().To(NativeUIFactory.createAlertViewUtils()).ToSingleton();

        // Facebook
        injectionBinder.Bind<IFacebookAdapter>().To(ServiceLocator.Instance.Facebook);

        // Facebook Commands
        commandBinder.Bind(FBEvent.LOGIN).To<FBLoginCommand>();
        commandBinder.Bind(FBEvent.LOGOUT).To<FBLogoutCommand>();
        commandBinder.Bind(FBEvent.API).To<FBApiCommand>();
        commandBinder.Bind(FBEvent.OG).To<FBOpenGraphCommand>();
        commandBinder.Bind(FBEvent.APP_REQUEST).To<FBAppRequestCommand>();


        // Video Commands
        commandBinder.Bind(VideoEvent.CheckAvailability).To<HasVideoAvailableCommand>();
        commandBinder.Bind(VideoEvent.Play).To<PlayVideoCommand>();
    }
}
