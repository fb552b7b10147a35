using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterGamePopups ()
	{
		Engine.RegisterPrefab ("Prefabs/Popups/PausePopup", () => GamePopup<PausePopupView> ("PausePopup").transform.parent.gameObject);
		Engine.RegisterPrefab ("Prefabs/Popups/PopupGameFTU", () => GamePopup<FTURetryView> ("PopupGameFTU").transform.parent.gameObject);
		Engine.RegisterPrefab ("Prefabs/Popups/SecondChancePopup", () => GamePopup<SecondChanceView> ("SecondChancePopup").transform.parent.gameObject);
		Engine.RegisterPrefab ("Prefabs/Popups/VideoRevivalMiniPopup", () => GamePopup<VideoRevivalMiniPopupView> ("VideoRevivalMiniPopup").transform.parent.gameObject);
		Engine.RegisterPrefab ("Prefabs/Popups/ContinueMiniPopup", () => {
			ContinueMiniPopupView view = GamePopup<ContinueMiniPopupView> ("ContinueMiniPopup");
			view.BoneCountLabel = PopupChild (view.transform, "BoneCount").AddComponent<UILabel> ();
			UIEventListener.Get (PopupChild (view.transform, "ContinueButton")).onClick += go => view.OnContinueButtonClick ();
			UIEventListener.Get (PopupChild (view.transform, "CloseButton")).onClick += go => view.OnCloseClick ();
			return view.transform.parent.gameObject;
		});
		Engine.RegisterPrefab ("Prefabs/Popups/PopupEndGame", () => {
			PopupEndGameView view = GamePopup<PopupEndGameView> ("PopupEndGame");
			view.containerWin = PopupChild (view.transform, "Win").transform;
			view.containerLose = PopupChild (view.transform, "Lose").transform;
			view.nightmareContainer = PopupChild (view.transform, "Nightmare").transform;
			view.containerRecordWin = PopupChild (view.transform, "RecordWin").transform;
			view.containerRecordLose = PopupChild (view.transform, "RecordLose").transform;
			view.containerRecordWin.gameObject.SetActive (false);
			view.containerRecordLose.gameObject.SetActive (false);
			view.costBone = PopupChild (view.transform, "CostBone").AddComponent<UILabel> ();
			return view.transform.parent.gameObject;
		});
		Engine.RegisterPrefab ("Prefabs/Popups/WheelPopup", () => {
			WheelView view = GamePopup<WheelView> ("WheelPopup");
			PopupChild (view.transform.parent, "Pick").AddComponent<PickController> ().wheel = view.transform;
			return view.transform.parent.gameObject;
		});
		Engine.RegisterPrefab ("Prefabs/Popups/RewardPopup", () => {
			RewardPopupView view = GamePopup<RewardPopupView> ("RewardPopup");
			PopupChild (view.transform, "Halos").AddComponent<AnimationReward> ();
			return view.transform.parent.gameObject;
		});
	}

	static T GamePopup<T> (string name) where T : Component
	{
		return PopupChild (new GameObject (name).transform, "Popup").AddComponent<T> ();
	}

	static GameObject PopupChild (Transform parent, string name)
	{
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent, false);
		return go;
	}
}
