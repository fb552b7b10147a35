/*
 * Initializes the inbox view on registration and asks the shared dispatcher for the friends list
 * and the inbox content. It adds no listeners, so OnRemove only clears the view.
 */
using strange.extensions.mediation.impl;

public class InboxMediator : EventMediator
{
    [Inject]
    public InboxView View { get; set; }

    public InboxMediator()
    {

    }

    // This is run for all mediators when the context builds!!
    public override void OnRegister()
    {
        base.OnRegister();
        View.Initialize();
        dispatcher.Dispatch(InboxEvents.GetFriendsRequest);
        dispatcher.Dispatch(InboxEvents.GetContentRequest);
    }

    public override void OnRemove()
    {
        View.Clear();
        base.OnRemove();
    }

}
