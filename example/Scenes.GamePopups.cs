/*
 * Registers the popup prefabs used in the game scene. Simple ones go through RegisterPopup. The
 * rest call Popup<T>, add and wire child objects, and return the view's parent. That parent is the
 * outer object named after the popup, which holds the "Popup" child carrying the view.
 */
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterGamePopups ()
	{
		RegisterPopup<PausePopupView> ("PausePopup");
		RegisterPopup<FTURetryView> ("PopupGameFTU");
		RegisterPopup<VideoRevivalMiniPopupView> ("VideoRevivalMiniPopup");
		Engine.RegisterPrefab ("Prefabs/Popups/ContinueMiniPopup", () => {
			ContinueMiniPopupView view = Popup<ContinueMiniPopupView> ("ContinueMiniPopup");
			view.BoneCountLabel = Child (view.transform, "BoneCount").AddComponent<UILabel> ();
			// Clicks on the button child reach the view through UIEventListener; the lambda
			// ignores the clicked object.
			UIEventListener.Get (Child (view.transform, "ContinueButton")).onClick += go => view.OnContinueButtonClick ();
			UIEventListener.Get (Child (view.transform, "CloseButton")).onClick += go => view.OnCloseClick ();
			return view.transform.parent.gameObject;
		});
		Engine.RegisterPrefab ("Prefabs/Popups/PopupEndGame", () => {
			PopupEndGameView view = Popup<PopupEndGameView> ("PopupEndGame");
			view.containerWin = Child (view.transform, "Win").transform;
			view.containerLose = Child (view.transform, "Lose").transform;
			view.nightmareContainer = Child (view.transform, "Nightmare").transform;
			view.containerRecordWin = Child (view.transform, "RecordWin").transform;
			view.containerRecordLose = Child (view.transform, "RecordLose").transform;
			// Both record containers start inactive, so dumps leave them out until something
			// enables them.
			view.containerRecordWin.gameObject.SetActive (false);
			view.containerRecordLose.gameObject.SetActive (false);
			view.costBone = Child (view.transform, "CostBone").AddComponent<UILabel> ();
			return view.transform.parent.gameObject;
		});
		Engine.RegisterPrefab ("Prefabs/Popups/WheelPopup", () => {
			WheelView view = Popup<WheelView> ("WheelPopup");
			// Pick is placed beside the Popup child, under the outer root, and its wheel is the
			// view's own transform.
			Child (view.transform.parent, "Pick").AddComponent<PickController> ().wheel = view.transform;
			return view.transform.parent.gameObject;
		});
		Engine.RegisterPrefab ("Prefabs/Popups/RewardPopup", () => {
			RewardPopupView view = Popup<RewardPopupView> ("RewardPopup");
			Child (view.transform, "Halos").AddComponent<AnimationReward> ();
			return view.transform.parent.gameObject;
		});
	}
}
