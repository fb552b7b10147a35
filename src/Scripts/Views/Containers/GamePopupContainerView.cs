/*
 * Creates, reuses, hides and destroys the game's popup prefabs as children of this container.
 * InstantiatePopup routes each PopupEvents value to a loader. The loader either builds the prefab
 * from Resources and returns its view, or reactivates a cached instance and returns null. The
 * popupInstantiated field remembers the last popup opened, which lets CloseInAppPopup reopen it
 * after HideAll has hidden everything for the in-app popup. CloseAll destroys every child, and
 * some loaders call it before attaching their own popup.
 */
using UnityEngine;
using Branono;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;

public interface IPopupContainer {
	EventView InstantiatePopup(PopupEvents popupEvent);
	void CloseAll();
	void CloseInAppPopup();
	void ClosePausePopup ();
	void HideAll();
}

public class GamePopupContainerView : View, IPopupContainer {

	private const string NAME_REWARD_POPUP = "rewards";
	private const string NAME_FTU_POPUP = "ftu";
	private const string NAME_END_POPUP = "endGame";
	private const string NAME_SECONDCHANCE_POPUP = "secondChance";
	private const string NAME_CONTINUE_MINI_POPUP = "continue";
	private const string NAME_VIDEO_REVIVAL_MINI_POPUP = "revival";
	private const string NAME_PAUSE_POPUP = "pause";
	private const string NAME_WHEEL_POPUP = "wheel";

	private GameObject inAppPopup;
	private GameObject rewardPopup;
	private GameObject endGamePopup;
	private GameObject secondChancePopup;
	private GameObject FTUPopup;
	private GameObject wheelPopup;
	private GameObject continueMiniPopup;
	private GameObject videoRevivalMiniPopup;
	/// <summary>
	/// Name constant of the most recently opened popup. CloseInAppPopup reads it to choose what to
	/// reshow, and the pause loader reads it to refuse a second pause popup.
	/// </summary>
	private string popupInstantiated;

	[Inject]
	public IPlayerData Data { get; set; }

	public void Initialize() {
	}

	public void Clear() {
	}

	/// <summary>
	/// Returns null for an event with no case here. It also returns null when the matching popup
	/// already existed and was only reactivated, so callers must accept a null view.
	/// </summary>
	public EventView InstantiatePopup(PopupEvents popupEvent) {
		switch(popupEvent) {
			case PopupEvents.InstantiateEndGamePopup:
				return InstantiateEndGamePopup();
			case PopupEvents.InstantiateRewardPopup:
				return InstantiateRewardPopup();
			case PopupEvents.InstantiateFTUPopup:
				return InstantiateFTUPopup();
			case PopupEvents.InstantiateInAppPopup:
				return InstantiateInAppPopup();
			case PopupEvents.InstantiatePausePopup:
				return InstantiatePausePopup();
			case PopupEvents.InstantiateSecondChancePopup:
				return InstantiateSecondChancePopup();
			case PopupEvents.InstantiateWheelPopup:
				return InstantiateWheelPopup();
			case PopupEvents.InstantiateContinueMiniPopup:
				return InstantiateContinueMiniPopup();
			case PopupEvents.InstantiateVideoRevivalMiniPopup:
				return InstantiateVideoRevivalMiniPopup();
		}
		return null;
	}

	private EventView InstantiatePausePopup() {
		// The pause popup is not cached in a field. Only this name blocks a second instance, until
		// ClosePausePopup clears it.
		if (popupInstantiated == NAME_PAUSE_POPUP)
			return null;
		popupInstantiated = NAME_PAUSE_POPUP;
		GameObject go = Instantiate(Resources.Load("Prefabs/Popups/PausePopup")) as GameObject;
		// Assigning parent keeps the world transform and puts the popup under this container,
		// where HideAll and CloseAll find it.
		go.transform.parent = this.transform;
		return go.GetComponentInChildren<PausePopupView>();
	}

	private EventView InstantiateFTUPopup() {
		if (FTUPopup == null) {
			FTUPopup = Instantiate(Resources.Load("Prefabs/Popups/PopupGameFTU")) as GameObject;
			FTUPopup.transform.parent = this.transform;
			popupInstantiated = NAME_FTU_POPUP;
		} else {
			// A cached popup is shown again rather than rebuilt. Its view was already returned
			// when it was first created, hence null here.
			FTUPopup.SetActive(true);
			return null;
		}
		return FTUPopup.GetComponentInChildren<FTURetryView>();
	}

	private EventView InstantiateEndGamePopup() {
		if (endGamePopup == null) {
			endGamePopup = Instantiate(Resources.Load("Prefabs/Popups/PopupEndGame")) as GameObject;
			endGamePopup.transform.parent = this.transform;
			popupInstantiated = NAME_END_POPUP;
		} else {
			endGamePopup.SetActive(true);
			return null;
		}
		return endGamePopup.GetComponentInChildren<PopupEndGameView>();
	}
	
	private EventView InstantiateRewardPopup() {
		if (rewardPopup == null) {
			rewardPopup = Instantiate(Resources.Load("Prefabs/Popups/RewardPopup")) as GameObject;
			rewardPopup.transform.parent = this.transform;
			popupInstantiated = NAME_REWARD_POPUP;
		} else {
			rewardPopup.SetActive(true);
			return null;
		}
		return rewardPopup.GetComponentInChildren<RewardPopupView>();
	}

	private EventView InstantiateSecondChancePopup() {
		if (secondChancePopup == null) {
			secondChancePopup = Instantiate(Resources.Load("Prefabs/Popups/SecondChancePopup")) as GameObject;
			// Runs before the new popup is parented. While it still sits at the scene root it is
			// not among this container's children, so CloseAll destroys only the older popups.
			CloseAll();
			secondChancePopup.transform.parent = this.transform;
			popupInstantiated = NAME_SECONDCHANCE_POPUP;
		} else {
			secondChancePopup.SetActive(true);
			return null;
		}
		return secondChancePopup.GetComponentInChildren<SecondChanceView>();
	}

	private EventView InstantiateWheelPopup() {
		// There is no reuse check here, so every wheel request builds a fresh instance.
		wheelPopup = Instantiate(Resources.Load("Prefabs/Popups/WheelPopup")) as GameObject;
		wheelPopup.transform.parent = this.transform;
		popupInstantiated = NAME_WHEEL_POPUP;
		return wheelPopup.GetComponentInChildren<WheelView>();
	}

	private EventView InstantiateContinueMiniPopup() {
		if (continueMiniPopup == null) {
			continueMiniPopup = Instantiate(Resources.Load("Prefabs/Popups/ContinueMiniPopup")) as GameObject;
			CloseAll();
			continueMiniPopup.transform.parent = this.transform;
			// Setting parent preserves world scale by adjusting localScale to the container's
			// scale. Resetting it to one gives the prefab its own size inside the container.
			continueMiniPopup.transform.localScale = Vector3.one;
			popupInstantiated = NAME_CONTINUE_MINI_POPUP;
		} else {
			continueMiniPopup.SetActive(true);
			return null;
		}
		return continueMiniPopup.GetComponentInChildren<ContinueMiniPopupView>();
	}

	private EventView InstantiateVideoRevivalMiniPopup()
	{
		if (videoRevivalMiniPopup == null) {
			videoRevivalMiniPopup = Instantiate(Resources.Load("Prefabs/Popups/VideoRevivalMiniPopup")) as GameObject;
			CloseAll();
			videoRevivalMiniPopup.transform.parent = this.transform;
			videoRevivalMiniPopup.transform.localScale = Vector3.one;
			popupInstantiated = NAME_VIDEO_REVIVAL_MINI_POPUP;
		} else {
			videoRevivalMiniPopup.SetActive(true);
			return null;
		}
		return videoRevivalMiniPopup.GetComponentInChildren<VideoRevivalMiniPopupView>();
	}

	private EventView InstantiateInAppPopup() {
		// Hides the current popups before the in-app popup exists, so only the new one stays
		// visible.
		HideAll();
		inAppPopup = Instantiate(Resources.Load("Prefabs/Popups/InAppPopup")) as GameObject;
		inAppPopup.transform.parent = this.transform;
		return inAppPopup.GetComponentInChildren<InAppView>();
	}

	public void CloseInAppPopup() {
		// Calling the loader of the remembered popup again takes its cached branch while that
		// instance still exists, which just reactivates what HideAll switched off. Pause,
		// second-chance, revival and wheel names match no case, and nothing is reshown.
		switch(popupInstantiated) {
			case NAME_FTU_POPUP:
				InstantiateFTUPopup();
			break;
			case NAME_END_POPUP:
				InstantiateEndGamePopup();
			break;
			case NAME_REWARD_POPUP:
				InstantiateRewardPopup();
			break;
			case NAME_CONTINUE_MINI_POPUP:
				InstantiateContinueMiniPopup();
			break;
		}
	}

	public void ClosePausePopup() {
		// Clears only when pause was the last popup, leaving any other remembered name for
		// CloseInAppPopup.
		if (popupInstantiated == NAME_PAUSE_POPUP) {
			popupInstantiated = string.Empty;
		}
	}

	public void HideAll() {
		for (int i = 0; i < this.transform.childCount; i++) {
			this.transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	public void CloseAll() {
		// Destroy takes effect at the end of the frame, so childCount stays the same during the
		// loop and every child is visited. Afterwards the cached fields compare equal to null, so
		// the next request rebuilds that popup.
		for (int i = 0; i < this.transform.childCount; i++) {
			Destroy(this.transform.GetChild(i).gameObject);
		}
	}
}
