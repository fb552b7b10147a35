/*
 * A home HUD shop button whose click dispatches the garage popup event. ShowNewIcon toggles a
 * "new" badge child found in Initialize, so it must not be called before Initialize.
 */
using Branono;
using UnityEngine;
using strange.extensions.mediation.impl;

public class HUDHomeShopView : EventView {
	
	private const string ICON_NEW = "NewIcon";
	
	private GameObject newIcon;
	
	public void Initialize()
	{	
		newIcon = transform.FindChild(ICON_NEW).gameObject;
		UIEventListener.Get(gameObject).onClick += OnButtonClick;
	}
	
	private void OnButtonClick(GameObject sender)
	{
        dispatcher.Dispatch(PopupEvents.DisplayGaragePopup, false);
	}
	
	public void ShowNewIcon(bool state)
	{
		newIcon.SetActive(state);
	}
	
	public void Clear()
	{
		UIEventListener.Get(gameObject).onClick -= OnButtonClick;
	}
}
