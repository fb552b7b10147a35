/*
 * Popup view for unlocking a gate. Initialize must run first: it finds the buy, ask-friend and
 * close buttons, hooks their clicks and hides the three friend avatars. The price is the first or
 * common gate cost, cut by a share per friend. Friend slots load avatars from picture URLs. Clicks
 * dispatch BuyGate or ClickAskFriendBtn, or close the popup. Clear unhooks the clicks and frees
 * the loaded avatar textures.
 */
using UnityEngine;
using System.Collections;
using Branono.Utils;
using strange.extensions.mediation.impl;

public class UnlockGatePopupView : EventView
{
	private const string BUTTON_BUY = "BuyButton";
	private const string BUTTON_ASK_FRIEND = "AskFriendButton";
	private const string BUTTON_CLOSE = "CloseButton";
	private const string LABEL_PRICE = "PriceLabel";
	private const string LABEL_NIGHTMARE = "NightmareLabel";
	private const string TEXTURE_AVATAR = "AvatarTexture";

	private GameObject buyButton;
	private GameObject askFriendButton;
	private GameObject closeButton;

	public int CurrentGateId { get; set; }
	public int FirstGateId { get; set; }
	public int FirstGateSoftCreditCost { get; set; }
	public int CommonGateSoftCreditCost { get; set; }
	public float GateReducePrice { get; set; }
	public int FriendsCount { get; set; }

	public void Initialize()
	{
		// Each named child must exist under this transform, or reading gameObject on the missing
		// result throws.
		buyButton = transform.FindChild(BUTTON_BUY).gameObject;
		UIEventListener.Get(buyButton).onClick += OnClickBuyButton;

		askFriendButton = transform.FindChild(BUTTON_ASK_FRIEND).gameObject;
		UIEventListener.Get(askFriendButton).onClick += OnClickAskFriendButton;

		closeButton = transform.FindChild(BUTTON_CLOSE).gameObject;
		UIEventListener.Get(closeButton).onClick += OnClickCloseButton;

		// Slots are named Friend1 to Friend3. Hiding every avatar here lets Clear treat an active
		// avatar as one that UpdateFriend gave a texture.
		for (int i = 1; i <= 3; i++)
		{
			transform.FindChild("Friend" + i).FindChild(TEXTURE_AVATAR).gameObject.SetActive(false);
		}
	}

	public void UpdateButton()
	{
		int cost = CurrentGateId == FirstGateId ? FirstGateSoftCreditCost : CommonGateSoftCreditCost;
		// Example: cost 100, 2 friends and a reduce price of 0.1 give 100 × 0.8 = 80. The int cast
		// truncates, and a total share of 1 gives 0.
		cost = (int)(cost * (1f - FriendsCount * GateReducePrice));
		buyButton.transform.FindChild(LABEL_PRICE).GetComponent<UILabel>().text = cost.ToString();
	}

	public void UpdateFriend(string slot, string friendId)
	{
		Transform avatar = transform.FindChild(slot).FindChild(TEXTURE_AVATAR);
		avatar.gameObject.SetActive(true);
		StartCoroutine(LoadAvatarCoroutine(avatar.GetComponent<UITexture>(), FacebookUserUtils.GetPictureUrl(friendId)));
	}

	private IEnumerator LoadAvatarCoroutine(UITexture textureContainer, string url)
	{
		// The 50x50 Texture2D is assigned first so LoadImageIntoTexture has a texture to fill;
		// Unity resizes it to the downloaded image.
		textureContainer.mainTexture = new Texture2D(50, 50, TextureFormat.RGB24, false);
		WWW www = new WWW(url);
		yield return www;
		www.LoadImageIntoTexture(textureContainer.mainTexture as Texture2D);
	}

	public void UpdateNightmare(string text)
	{
		transform.FindChild(LABEL_NIGHTMARE).GetComponent<UILabel>().text = text;
	}

	private void OnClickBuyButton(GameObject sender)
	{
		dispatcher.Dispatch(DataEvents.BuyGate, CurrentGateId);
	}

	private void OnClickAskFriendButton(GameObject sender)
	{
		dispatcher.Dispatch(PopupEvents.ClickAskFriendBtn);
	}

	private void OnClickCloseButton(GameObject sender)
	{
		// Destroys the parent object, so the whole popup goes, not only this view.
		Destroy(transform.parent.gameObject);
	}

	public void Clear()
	{
		UIEventListener.Get(buyButton).onClick -= OnClickBuyButton;
		UIEventListener.Get(askFriendButton).onClick -= OnClickAskFriendButton;
		UIEventListener.Get(closeButton).onClick -= OnClickCloseButton;

		for (int i = 1; i <= 3; i++)
		{
			Transform avatar = transform.FindChild("Friend" + i).FindChild(TEXTURE_AVATAR);
			// Only active avatars hold a texture created by LoadAvatarCoroutine, so only those are
			// destroyed.
			if (avatar.gameObject.activeSelf)
				Destroy(avatar.GetComponent<UITexture>().mainTexture);
		}
	}
}
