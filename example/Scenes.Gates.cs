/*
 * Registers the gate popups and the invite-friends popup. That popup's Friend child is switched
 * off, given a FriendContainer and handed to the view as scrollablePrefab.
 */
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterGates ()
	{
		RegisterPopup<UnlockGatePopupView> ("UnlockGatePopup");
		RegisterPopup<GatePopupView> ("GatePopup");
		Engine.RegisterPrefab ("Prefabs/Popups/InviteFriendPopup", () => {
			InviteFriendsView view = Popup<InviteFriendsView> ("InviteFriendPopup");
			GameObject friend = Child (view.transform.parent, "Friend");
			friend.SetActive (false);
			friend.AddComponent<FriendContainer> ();
			view.scrollablePrefab = friend;
			return view.transform.parent.gameObject;
		});
	}
}
