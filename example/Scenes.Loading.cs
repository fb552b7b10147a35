/*
 * Registers the first scene, which creates MainRoot and a LoadingView with three named logo
 * sprites and a hidden ButtonGroup, and registers the PushFBPopup prefab.
 */
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterLoading ()
	{
		Engine.RegisterScene (First, () => {
			new GameObject ("MainRoot").AddComponent<MainRoot> ();
			LoadingView loading = new GameObject ("LoadingScene").AddComponent<LoadingView> ();
			loading.logoDefault = new Sprite { name = "logo" };
			loading.logoFr = new Sprite { name = "logo_fr" };
			loading.logoDe = new Sprite { name = "logo_de" };
			Child (loading.transform, "ButtonGroup").SetActive (false);
		});
		RegisterPopup<FacebookConnectView> ("PushFBPopup");
	}
}
