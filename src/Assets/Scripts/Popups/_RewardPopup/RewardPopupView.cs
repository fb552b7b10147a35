/*
 * Reward popup that needs its RewardData set before Initialize runs. Initialize finds four child
 * buttons, wires their clicks, labels the spin cost, grants the reward to the player data at once
 * and shows its localized text. Spinning again charges hard credit or opens the purchase popup.
 * Home and share notify listeners or dispatch events, close dispatches EndGame, and Clear unhooks
 * the button handlers and drops the listeners.
 */
using UnityEngine;
using Branono;
using Branono.Services;
using strange.extensions.mediation.impl;

public class RewardPopupView : EventView
{
	private const string NAME_SPIN = "SpinButton";
	private const string NAME_HOME = "HomeButton";
	private const string NAME_SHARE = "ShareButton";
	private const string NAME_CLOSE = "CloseButton";
	private const string NAME_VALUE = "Value";
	private const string NAME_COST = "Cost";

	public event EventHandler OnSpinButtonClicked;
	public event EventHandler OnHomeButtonClicked;

	[Inject]
	public IPlayerData Data { get; set; }

	[Inject]
	public IBalancingData Balancing { get; set; }

	[Inject]
	public IItemList ItemList { get; set; }

	[Inject]
	public IPopupContainer Popup { get; set; }

	[Inject]
	public ISoundManager Sound { get; set; }

	private GameObject spinButton;
	private GameObject homeButton;
	private GameObject shareButton;
	private GameObject closeButton;
	private RewardData reward;
	private string rewardText;

	/// <summary>
	/// Write-only; only Initialize reads the value.
	/// </summary>
	public RewardData RewardData {
		set {
			reward = value;
		}
	}

	public void Initialize()
	{
		// FindChild looks up a direct child by name, so each button has to sit directly under this
		// popup's transform.
		spinButton = transform.FindChild(NAME_SPIN).gameObject;
		UIEventListener.Get(spinButton).onClick += OnSpinButtonClick;

		homeButton = transform.FindChild(NAME_HOME).gameObject;
		UIEventListener.Get(homeButton).onClick += OnHomeButtonClick;

		shareButton = transform.FindChild(NAME_SHARE).gameObject;
		UIEventListener.Get(shareButton).onClick += OnShareButtonClick;

		closeButton = transform.FindChild(NAME_CLOSE).gameObject;
		UIEventListener.Get(closeButton).onClick += OnCloseButtonClick;

		spinButton.transform.FindChild(NAME_COST).GetComponent<UILabel>().text = string.Format("x{0}", Balancing.WheelHardCreditCost);

		// The reward is granted each time Initialize runs, so a second call would grant it twice.
		// Value is a credit amount in the two credit cases and an item id in the ITEM case.
		switch (reward.Type) {
			case RewardType.SOFTCREDIT:
				Data.UpdateSoftCredit(reward.Value);
				rewardText = string.Format("+{0} {1}", reward.Value, ServiceLocator.Instance.Localization.Get("Coins"));
				break;
			case RewardType.HARDCREDIT:
				Data.UpdateHardCredit(reward.Value);
				rewardText = string.Format("+{0} {1}", reward.Value, ServiceLocator.Instance.Localization.Get("Bones"));
				break;
			case RewardType.ITEM:
				// GiveItem ignores an item the player already owns, but the label still names it.
				Data.GiveItem(reward.Value);
				rewardText = ServiceLocator.Instance.Localization.Get(ItemList.GetItemById(reward.Value).Key);
				break;
			default:
				// Unknown reward types grant nothing and show an empty label.
				rewardText = string.Empty;
				break;
		}
		transform.FindChild(NAME_VALUE).GetComponent<UILabel>().text = rewardText;
		Sound.PlaySoundFX("reward");
	}

	void OnSpinButtonClick(GameObject go)
	{
		// A negative UpdateHardCredit both checks and charges: with 5 credits and a cost of 3, 2
		// remain and the spin goes ahead; with 2 credits nothing changes and the purchase popup
		// opens.
		if (!Data.UpdateHardCredit(-Balancing.WheelHardCreditCost)) {
			Popup.InstantiatePopup(PopupEvents.InstantiateInAppPopup);
		} else if (OnSpinButtonClicked != null) {
			OnSpinButtonClicked();
		}
	}

	void OnHomeButtonClick(GameObject go)
	{
		if (OnHomeButtonClicked != null) {
			OnHomeButtonClicked();
		}
	}

	void OnShareButtonClick(GameObject go)
	{
		// The share text reuses the reward label built in Initialize.
		dispatcher.Dispatch(FBEvent.OG, new FacebookOpenGraphData(
			rewardText,
			ServiceLocator.Instance.Localization.Get("Join me and try to beat me"),
			"//game.example/spacedog3/images/opengraph/OG_WIN_REWARD.png",
			"//appcenter.example/links/go/id/62",
			ServiceLocator.Instance.Facebook.UserId,
			FBSettings.AppId,
			"spacedogjourney",
			"win",
			"reward",
			TranslationUtils.GetLocale(),
			true));

		// After dispatching the share, the popup goes on as if home had been clicked and raises
		// OnHomeButtonClicked.
		OnHomeButtonClick(go);
	}

	void OnCloseButtonClick(GameObject go)
	{
		dispatcher.Dispatch(PopupEvents.EndGame);
	}

	public void Clear()
	{
		// The button fields are set in Initialize, so Clear has to run after it.
		UIEventListener.Get(spinButton).onClick -= OnSpinButtonClick;
		UIEventListener.Get(homeButton).onClick -= OnHomeButtonClick;
		UIEventListener.Get(shareButton).onClick -= OnShareButtonClick;
		UIEventListener.Get(closeButton).onClick -= OnCloseButtonClick;

		// Setting the events to null drops every listener at once, including listeners this class
		// did not add.
		OnSpinButtonClicked = null;
		OnHomeButtonClicked = null;
	}
}
