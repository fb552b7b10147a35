using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterStore ()
	{
		Engine.RegisterPrefab ("Prefabs/Popups/InAppPopup", () => {
			GameObject popup = new GameObject ("InAppPopup");
			InAppView store = new GameObject ("Popup").AddComponent<InAppView> ();
			store.transform.SetParent (popup.transform, false);
			store.slider = new GameObject ("Slider").transform;
			store.slider.SetParent (store.transform, false);
			store.title = new GameObject ("Title").AddComponent<UILabel> ();
			store.title.transform.SetParent (store.transform, false);
			return popup;
		});
		Engine.RegisterPrefab ("Prefabs/ContenerOffer", () => {
			InAppProductView offer = new GameObject ("ContenerOffer").AddComponent<InAppProductView> ();
			GameObject buy = new GameObject ("BuyButton");
			buy.transform.SetParent (offer.transform, false);
			UIEventListener.Get (buy).onClick += go => offer.OnBuy ();
			return offer.gameObject;
		});
	}
}
