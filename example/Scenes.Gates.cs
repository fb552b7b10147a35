using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterGates ()
	{
		Engine.RegisterPrefab ("Prefabs/Popups/UnlockGatePopup", () => GatePopup<UnlockGatePopupView> ("UnlockGatePopup").transform.parent.gameObject);
		Engine.RegisterPrefab ("Prefabs/Popups/GatePopup", () => GatePopup<GatePopupView> ("GatePopup").transform.parent.gameObject);
		Engine.RegisterPrefab ("Prefabs/Popups/InviteFriendPopup", () => {
			InviteFriendsView view = GatePopup<InviteFriendsView> ("InviteFriendPopup");
			GameObject friend = new GameObject ("Friend");
			friend.SetActive (false);
			friend.AddComponent<FriendContainer> ();
			friend.transform.SetParent (view.transform.parent, false);
			view.scrollablePrefab = friend;
			return view.transform.parent.gameObject;
		});
	}

	static T GatePopup<T> (string name) where T : Component
	{
		GameObject popup = new GameObject (name);
		T view = new GameObject ("Popup").AddComponent<T> ();
		view.transform.SetParent (popup.transform, false);
		return view;
	}
}
