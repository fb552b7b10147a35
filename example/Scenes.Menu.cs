using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterMenu ()
	{
		Engine.RegisterScene ("MenuScene", () => {
			GameObject root = MenuBase ();
			MenuPopupContainerView popups = MenuChild<MenuPopupContainerView> (root, "PopupContainer");
			MenuChild<MenuView> (root, "Menu");
			MenuChild<HomeContentView> (root, "HomeContent");
			MenuChild<InboxView> (root, "Inbox");

			GameObject map = MenuChild<UIScrollView> (root, "ScrollView").gameObject;
			GameObject levels = MenuChild<CloudContainerView> (map, "Levels").gameObject;
			levels.tag = "LevelContainer";
			TextAsset json = new TextAsset ("{}");
			for (int id = 1; id <= 6; id++) {
				MenuChild<MenuCloudView> (levels, "Cloud" + id).id = id;
				GameObject nightmare = new GameObject ("Nightmare");
				nightmare.transform.SetParent (levels.transform.Find ("Cloud" + id), false);
				nightmare.SetActive (false);
				DBSprite sprite = nightmare.AddComponent<DBSprite> ();
				sprite.skeleton = sprite.atlas = json;
			}
			MenuChild<DailyChallengeController> (root, "DailyChallenge");

			GameObject hud = new GameObject ("HUD");
			hud.transform.SetParent (root.transform, false);
			HUDHomeCreditView credits = MenuChild<HUDHomeCreditView> (hud, "Credits");
			MenuChild<HUDHomeStarsView> (hud, "Stars");
			MenuChild<HUDHomeLifeView> (hud, "Lives");
			GameObject buttons = new GameObject ("Buttons");
			buttons.transform.SetParent (hud.transform, false);
			MenuChild<HUDHomeSettingsView> (buttons, "SettingsButton");
			MenuChild<HUDHomeTipsView> (buttons, "TipsButton");
			MenuChild<HUDHomeShopView> (buttons, "GarageButton");

			popups.objectsToHide = new[] { map, buttons };
			popups.objectsToDisable = new[] { credits.transform.Find ("BuyCreditSprite").gameObject };
		});

		Engine.RegisterScene ("FTUMenuScene", () => {
			MenuFTUView intro = MenuChild<MenuFTUView> (MenuBase (), "Intro");
			intro.timeMessage = 3f;
			intro.indicator = new GameObject ("Text").AddComponent<UILabel> ();
			intro.indicator.transform.SetParent (intro.transform, false);
		});

		MenuPopup<ChallengePopupView> ("ChallengePopup");
		MenuPopup<SettingView> ("SettingPopup");
		MenuPopup<LikePafView> ("RatePafPopup");
		MenuPopup<NewItemPopupView> ("NewItemPopup");
		MenuPopup<NewChallengeInfoPopupView> ("NewChallengeInfoPopup");
		MenuPopup<NewNightmareInfoPopupView> ("NewNightmareInfoPopup");
		MenuPopup<FacebookSuccessView> ("FacebookSuccessPopup");
		Engine.RegisterPrefab ("Prefabs/Popups/TipPopup", () => {
			GameObject popup = new GameObject ("TipPopup");
			GameObject page = new GameObject ("Popup");
			page.transform.SetParent (popup.transform, false);
			ScrollViewTips tips = MenuChild<ScrollViewTips> (page, "ScrollView");
			tips.closeButton = new GameObject ("CloseButton");
			tips.closeButton.transform.SetParent (page.transform, false);
			for (int rank = 0; rank <= 4; rank++)
				MenuChild<ScrollableTips> (tips.gameObject, "Tip" + rank).rank = rank;
			return popup;
		});
	}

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

	static T MenuChild<T> (GameObject parent, string name) where T : Component
	{
		T component = new GameObject (name).AddComponent<T> ();
		component.transform.SetParent (parent.transform, false);
		return component;
	}

	static void MenuPopup<T> (string name) where T : Component
	{
		Engine.RegisterPrefab ("Prefabs/Popups/" + name, () => Popup<T> (name).transform.parent.gameObject);
	}
}
