/*
 * A store product entry. Initialize fills the name label, the sprite and the price label by child
 * path. OnBuy dispatches the public BUY constant so that listeners can match on it.
 */
using Branono;
using UnityEngine;
using strange.extensions.mediation.impl;

public class InAppProductView : EventView
{
	public const string BUY = "BUY";	
	
	private const string NAME_LABEL = "Label";
	private const string NAME_SPRITE = "Sprite";
	private const string NAME_BUTTON = "BuyButton";
	private const string NAME_LABEL_PRICE = "Price";	
	
	public UILabel Label { get; protected set; }
	public UISprite Sprite { get; protected set; }
	public UILabel Price { get; protected set; }

	public void Initialize()
	{
		Label = transform.Find(NAME_LABEL).GetComponent<UILabel>();
		Sprite = transform.Find(NAME_SPRITE).GetComponent<UISprite>();
		// The price label sits under the buy button, so the lookup goes down two levels.
		Price = transform.Find(NAME_BUTTON).Find(NAME_LABEL_PRICE).GetComponent<UILabel>();
	}		
	
	public void OnBuy()
	{
		dispatcher.Dispatch(BUY);
	}
	
	public void Clear()
	{
	}
}
