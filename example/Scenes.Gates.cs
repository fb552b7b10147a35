using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterGates ()
	{
		Engine.RegisterPrefab ("Prefabs/Popups/UnlockGatePopup", () => Popup<UnlockGatePopupView> ("UnlockGatePopup").transform.parent.gameObject);
		Engine.RegisterPrefab ("Prefabs/Popups/GatePopup", () => Popup<GatePopupView> ("GatePopup").transform.parent.gameObject);
		Engine.RegisterPrefab ("Prefabs/Popups/InviteFriendPopup", () => {
			InviteFriendsView view = Popup<InviteFriendsView> ("InviteFriendPopup");
			GameObject friend = new GameObject ("Friend");
			friend.SetActive (false);
			friend.AddComponent<FriendContainer> ();
			friend.transform.SetParent (view.transform.parent, false);
			view.scrollablePrefab = friend;
			return view.transform.parent.gameObject;
		});
	}

}
