/*
 * Registers two menu scenes and the menu popups. Both scenes start from MenuBase. MenuScene adds
 * the popup container, the menu views, a scroll view of six clouds with hidden nightmare
 * skeletons, a daily challenge and a HUD, and then tells the popup container which objects to hide
 * and which to disable. FTUMenuScene only adds an intro view with a text label.
 */
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterMenu ()
	{
		Engine.RegisterScene ("MenuScene", () => {
			GameObject root = MenuBase ();
			MenuPopupContainerView popups = Child (root.transform, "PopupContainer").AddComponent<MenuPopupContainerView> ();
			Child (root.transform, "Menu").AddComponent<MenuView> ();
			Child (root.transform, "HomeContent").AddComponent<HomeContentView> ();
			Child (root.transform, "Inbox").AddComponent<InboxView> ();

			GameObject map = Child (root.transform, "ScrollView").AddComponent<UIScrollView> ().gameObject;
			GameObject levels = Child (map.transform, "Levels").AddComponent<CloudContainerView> ().gameObject;
			levels.tag = "LevelContainer";
			// One TextAsset is shared as both skeleton and atlas by all six clouds.
			TextAsset json = new TextAsset ("{}");
			// The inclusive bound gives Cloud1 to Cloud6, each with an id equal to its number.
			for (int id = 1; id <= 6; id++) {
				MenuCloudView cloud = Child (levels.transform, "Cloud" + id).AddComponent<MenuCloudView> ();
				cloud.id = id;
				GameObject nightmare = Child (cloud.transform, "Nightmare");
				nightmare.SetActive (false);
				DBSprite sprite = nightmare.AddComponent<DBSprite> ();
				sprite.skeleton = sprite.atlas = json;
			}
			Child (root.transform, "DailyChallenge").AddComponent<DailyChallengeController> ();

			GameObject hud = Child (root.transform, "HUD");
			HUDHomeCreditView credits = Child (hud.transform, "Credits").AddComponent<HUDHomeCreditView> ();
			Child (hud.transform, "Stars").AddComponent<HUDHomeStarsView> ();
			Child (hud.transform, "Lives").AddComponent<HUDHomeLifeView> ();
			GameObject buttons = Child (hud.transform, "Buttons");
			Child (buttons.transform, "SettingsButton").AddComponent<HUDHomeSettingsView> ();
			Child (buttons.transform, "TipsButton").AddComponent<HUDHomeTipsView> ();
			Child (buttons.transform, "GarageButton").AddComponent<HUDHomeShopView> ();

			popups.objectsToHide = new[] { map, buttons };
			popups.objectsToDisable = new[] { credits.transform.Find ("BuyCreditSprite").gameObject };
		});

		Engine.RegisterScene ("FTUMenuScene", () => {
			MenuFTUView intro = Child (MenuBase ().transform, "Intro").AddComponent<MenuFTUView> ();
			intro.timeMessage = 3f;
			intro.indicator = Child (intro.transform, "Text").AddComponent<UILabel> ();
		});

		RegisterPopup<ChallengePopupView> ("ChallengePopup");
		RegisterPopup<SettingView> ("SettingPopup");
		RegisterPopup<LikePafView> ("RatePafPopup");
		RegisterPopup<NewItemPopupView> ("NewItemPopup");
		RegisterPopup<NewChallengeInfoPopupView> ("NewChallengeInfoPopup");
		RegisterPopup<NewNightmareInfoPopupView> ("NewNightmareInfoPopup");
		RegisterPopup<FacebookSuccessView> ("FacebookSuccessPopup");
		Engine.RegisterPrefab ("Prefabs/Popups/TipPopup", () => {
			// page is the Popup child of a new TipPopup root; the builder returns that root.
			GameObject page = Child (new GameObject ("TipPopup").transform, "Popup");
			ScrollViewTips tips = Child (page.transform, "ScrollView").AddComponent<ScrollViewTips> ();
			tips.closeButton = Child (page.transform, "CloseButton");
			// The inclusive bound gives five tips, Tip0 to Tip4, each with a rank equal to its
			// number.
			for (int rank = 0; rank <= 4; rank++)
				Child (tips.transform, "Tip" + rank).AddComponent<ScrollableTips> ().rank = rank;
			return page.transform.parent.gameObject;
		});
	}

	/// <summary>
	/// Only MenuRoot is returned. Input, Transition and Sound are created as separate roots, not
	/// children of it, so dumps list them on their own.
	/// </summary>
	static GameObject MenuBase ()
	{
		GameObject root = new GameObject ("MenuRoot");
		root.AddComponent<MenuRoot> ();
		new GameObject ("Input").AddComponent<InputController> ();
		new GameObject ("Transition").AddComponent<TransitionController> ().gameObject.AddComponent<UISprite> ();
		GameObject sound = new GameObject ("Sound");
		sound.AddComponent<SoundManager> ();
		for (int i = 0; i < 3; i++)
			sound.AddComponent<AudioSource> ();
		return root;
	}
}
