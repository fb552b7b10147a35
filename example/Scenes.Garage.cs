using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterGarage ()
	{
		Engine.RegisterPrefab ("Prefabs/Popups/GaragePopup", () => {
			GameObject popup = new GameObject ("GaragePopup");
			GameObject garage = GarageChild (popup, "Garage");
			GameObject description = GarageChild (garage, "ItemDescription");
			garage.AddComponent<GarageView> ().scrollableItemPrefab = Resources.Load<GameObject> ("Prefabs/Garage/ScrollableItem");
			foreach (string name in new[] { "TopBar", "MiddleBar", "BottomBar" }) {
				GameObject bar = GarageChild (description, name);
				GarageBarController controller = bar.AddComponent<GarageBarController> ();
				controller.cursorSprite = GarageChild (bar, "Cursor").AddComponent<UISprite> ();
				controller.positiveSprite = GarageChild (bar, "Positive").AddComponent<UISprite> ();
				controller.negativeSprite = GarageChild (bar, "Negative").AddComponent<UISprite> ();
				controller.currentSprite = GarageChild (bar, "Current").AddComponent<UISprite> ();
			}
			GameObject dog = GarageChild (garage, "Sprite");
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
			GarageChild (cell, "ItemSprite").AddComponent<UISprite> ().width = 202;
			return cell;
		});
	}

	static GameObject GarageChild (GameObject parent, string name)
	{
		GameObject child = new GameObject (name);
		child.transform.parent = parent.transform;
		return child;
	}
}
