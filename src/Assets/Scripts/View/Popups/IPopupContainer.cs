using UnityEngine;

using strange.extensions.mediation.impl;

public interface IPopupContainer
{
	EventView InstantiatePopup( PopupEvents popupEvent );
	void CloseAll();
}
