/*
 * Connects the invite-friends view to the shared dispatcher. It requests the friend list on
 * registration, passes loaded friends to the view, forwards the view's invite request with its
 * payload unchanged, and closes the view once invites succeed. Listeners are added before the
 * request is dispatched, and all three are removed in OnRemove.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class InviteFriendMediator : EventMediator
{
    [Inject]
    public InviteFriendsView View { get; set; }

    public InviteFriendMediator()
    {

    }

    // This is run for all mediators when the context builds!!
    public override void OnRegister()
    {
        base.OnRegister();
        View.Initialize();

        View.dispatcher.AddListener(InboxEvents.InviteFriendsRequest, OnFriendsInvite);
        dispatcher.AddListener(InboxEvents.GetFriendsSuccess, OnGetFriendsSuccess);
        dispatcher.AddListener(InboxEvents.InviteFriendsSuccess, OnInviteFriendsSuccess);

        dispatcher.Dispatch(InboxEvents.GetFriendsRequest);
    }

    void OnFriendsInvite(IEvent evt)
    {
        dispatcher.Dispatch(InboxEvents.InviteFriendsRequest, evt.data);
    }

    void OnGetFriendsSuccess(IEvent evt)
    {
        // If the payload is not an IFriendList, the view receives null.
        IFriendList datas = evt.data as IFriendList;
        View.LoadFriends(datas);
    }

    void OnInviteFriendsSuccess(IEvent evt)
    {
        View.Close();
    }

    public override void OnRemove()
    {
        View.dispatcher.RemoveListener(InboxEvents.InviteFriendsRequest, OnFriendsInvite);
        dispatcher.RemoveListener(InboxEvents.GetFriendsSuccess, OnGetFriendsSuccess);
        dispatcher.RemoveListener(InboxEvents.InviteFriendsSuccess, OnInviteFriendsSuccess);
        View.Clear();

        base.OnRemove();
    }

}
