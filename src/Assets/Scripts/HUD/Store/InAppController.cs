/*
 * Drives one store entry's UI. Awake caches its label, its sprite and the button's price label
 * from fixed child paths. SetOffer then fills them and keeps the offer for GetInAppParams.
 */
using UnityEngine;

public class InAppController : MonoBehaviour
{
	private const string NAME_LABEL = "Label";
	private const string NAME_SPRITE = "Sprite";
	private const string NAME_BUTTON = "BuyButton";
	private const string NAME_LABEL_PRICE = "Price";
	private int id;
	private UILabel label;
	private UISprite sprite;
	private UILabel price;

	InAppParams inAppParams;

	private void Awake()
	{ 
		label = transform.Find(NAME_LABEL).GetComponent<UILabel>();
		sprite = transform.Find(NAME_SPRITE).GetComponent<UISprite>();
		price = transform.Find(NAME_BUTTON).Find(NAME_LABEL_PRICE).GetComponent<UILabel>();
	}

    public void SetOffer(InAppParams inApp)
	{
		id = inApp.Id;
		label.text = inApp.Label;
		// The sprite is looked up by the id as text, so offer 3 shows the sprite named "3".
		sprite.spriteName = id.ToString();
		price.text = inApp.Price;

		inAppParams = inApp;
	}
	public InAppParams GetInAppParams()
	{
		return inAppParams;
	}
}
