/*
 * Registers every scene and prefab. Register calls each partial registration method in a fixed
 * order. Child, Popup and RegisterPopup are the shared helpers those methods use to build
 * hierarchies.
 */
using UnityEngine;

public static partial class Scenes
{
	public const string First = "LoadingScene";

	public static void Register ()
	{
		RegisterLoading ();
		RegisterMenu ();
		RegisterGarage ();
		RegisterGates ();
		RegisterStore ();
		RegisterGame ();
		RegisterGamePopups ();
		RegisterFTU ();
	}

	static GameObject Child (Transform parent, string name)
	{
		GameObject go = new GameObject (name);
		// With worldPositionStays set to false, the new object keeps its default local transform
		// relative to the parent.
		go.transform.SetParent (parent, false);
		return go;
	}

	static T Popup<T> (string name) where T : Component
	{
		// Returns the component, not the outer object, so callers reach the prefab root through
		// transform.parent.gameObject.
		return Child (new GameObject (name).transform, "Popup").AddComponent<T> ();
	}

	static void RegisterPopup<T> (string name) where T : Component
	{
		// The prefab key is the popup name under Prefabs/Popups/, for example
		// "Prefabs/Popups/PausePopup".
		Engine.RegisterPrefab ("Prefabs/Popups/" + name, () => Popup<T> (name).transform.parent.gameObject);
	}

	static partial void RegisterLoading ();

	static partial void RegisterMenu ();

	static partial void RegisterGarage ();

	static partial void RegisterGates ();

	static partial void RegisterStore ();

	static partial void RegisterGame ();

	static partial void RegisterGamePopups ();

	static partial void RegisterFTU ();
}
