/*
 * Registers the in-app store popup with its slider and title. It also registers the ContenerOffer
 * prefab: a bare view with no Popup wrapper, so it returns the view's own object, and its
 * BuyButton click calls OnBuy.
 */
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterStore ()
	{
		Engine.RegisterPrefab ("Prefabs/Popups/InAppPopup", () => {
			InAppView store = Popup<InAppView> ("InAppPopup");
			store.slider = Child (store.transform, "Slider").transform;
			store.title = Child (store.transform, "Title").AddComponent<UILabel> ();
			return store.transform.parent.gameObject;
		});
		Engine.RegisterPrefab ("Prefabs/ContenerOffer", () => {
			InAppProductView offer = new GameObject ("ContenerOffer").AddComponent<InAppProductView> ();
			UIEventListener.Get (Child (offer.transform, "BuyButton")).onClick += go => offer.OnBuy ();
			return offer.gameObject;
		});
	}
}
