/*
 * Popup that announces an item. The caller sets Item and calls UpdateItem, which shows the
 * localized name looked up by Item.Key and the sprite named after the numeric Id. The garage
 * button dispatches DisplayGaragePopup, the close button destroys the popup's parent, and Clear
 * detaches both handlers that Initialize attached.
 */
using Branono;
using UnityEngine;
using strange.extensions.mediation.impl;

public class NewItemPopupView : EventView
{
	private const string BUTTON_GARAGE = "GarageButton";
	private const string BUTTON_CLOSE = "CloseButton";
	private const string LABEL_NAME = "ItemName";
	private const string SPRITE_ITEM = "ItemSprite";

	private GameObject garageButton;
	private GameObject closeButton;

	public Item Item { get; set; }

	public void Initialize()
	{
		garageButton = transform.FindChild(BUTTON_GARAGE).gameObject;
		UIEventListener.Get(garageButton).onClick += OnClickGarageButton;

		closeButton = transform.FindChild(BUTTON_CLOSE).gameObject;
		UIEventListener.Get(closeButton).onClick += OnClickCloseButton;
	}

	public void UpdateItem()
	{
		// Item must be set before this runs, since both lines read it directly.
		transform.FindChild(LABEL_NAME).GetComponent<UILabel>().text = ServiceLocator.Instance.Localization.Get(Item.Key);
		transform.FindChild(SPRITE_ITEM).GetComponent<UISprite>().spriteName = Item.Id.ToString();
	}

	private void OnClickGarageButton(GameObject sender)
	{
		dispatcher.Dispatch(PopupEvents.DisplayGaragePopup);
	}

	private void OnClickCloseButton(GameObject sender)
	{
		Destroy(transform.parent.gameObject);
	}

	public void Clear()
	{
		UIEventListener.Get(garageButton).onClick -= OnClickGarageButton;
		UIEventListener.Get(closeButton).onClick -= OnClickCloseButton;
	}
}
