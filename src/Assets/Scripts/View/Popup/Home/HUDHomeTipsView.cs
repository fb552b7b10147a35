/*
 * A home HUD tips button that dispatches the tips popup event with false. Initialize adds the
 * click handler on its own object and Clear removes it.
 */
using Branono;
using UnityEngine;
using strange.extensions.mediation.impl;

public class HUDHomeTipsView : EventView
{	
	public void Initialize()
    {
						
		UIEventListener.Get(gameObject).onClick += OnButtonClick;
	}
	
	public void OnButtonClick(GameObject sender)
	{		
		dispatcher.Dispatch(PopupEvents.DisplayTipsPopup, false);
	}	
		
	public void Clear()
	{		
		UIEventListener.Get(gameObject).onClick -= OnButtonClick;
	}
}
