/*
 * Registers the garage popup and its scrollable item cell. The popup is built by hand rather than
 * with Popup<T>. Its GarageView loads the ScrollableItem prefab through Resources.Load each time
 * the popup builder runs. Each of the three description bars gets a GarageBarController wired to
 * four sprite children.
 */
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterGarage ()
	{
		Engine.RegisterPrefab ("Prefabs/Popups/GaragePopup", () => {
			GameObject popup = new GameObject ("GaragePopup");
			GameObject garage = Child (popup.transform, "Garage");
			GameObject description = Child (garage.transform, "ItemDescription");
			garage.AddComponent<GarageView> ().scrollableItemPrefab = Resources.Load<GameObject> ("Prefabs/Garage/ScrollableItem");
			foreach (string name in new[] { "TopBar", "MiddleBar", "BottomBar" }) {
				GameObject bar = Child (description.transform, name);
				GarageBarController controller = bar.AddComponent<GarageBarController> ();
				controller.cursorSprite = Child (bar.transform, "Cursor").AddComponent<UISprite> ();
				controller.positiveSprite = Child (bar.transform, "Positive").AddComponent<UISprite> ();
				controller.negativeSprite = Child (bar.transform, "Negative").AddComponent<UISprite> ();
				controller.currentSprite = Child (bar.transform, "Current").AddComponent<UISprite> ();
			}
			GameObject dog = Child (garage.transform, "Sprite");
			// Both passes add to the same Sprite object, giving it two DBSprite components: one
			// for Dog and one for Glider.
			foreach (string armature in new[] { "Dog", "Glider" }) {
				DBSprite sprite = dog.AddComponent<DBSprite> ();
				sprite.armatureName = armature;
				sprite.skeleton = new TextAsset ("{}");
				sprite.atlas = new TextAsset ("{}");
			}
			return popup;
		});
		Engine.RegisterPrefab ("Prefabs/Garage/ScrollableItem", () => {
			GameObject cell = new GameObject ("ScrollableItem");
			cell.AddComponent<ScrollableItem> ();
			Child (cell.transform, "ItemSprite").AddComponent<UISprite> ().width = 202;
			return cell;
		});
	}
}
