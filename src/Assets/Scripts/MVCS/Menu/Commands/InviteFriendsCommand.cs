/*
 * Sends a Facebook app request to at most 50 friends taken from the event data, which are shuffled
 * first so that a random subset is picked from a longer list. Friends flagged as players also get
 * a gate-request inbox message. The invite is tracked and success is dispatched right after the
 * request is issued. A second tracking event fires in the callback when the request returns
 * without error.
 */
using UnityEngine;

using System.Collections.Generic;
using Branono;
using Branono.Services;

public class InviteFriendsCommand : strange.extensions.command.impl.EventCommand
{
    [Inject]
    public IParseTracker ParseTracker
    {
        get; set;
    }

	public override void Execute ()
    {
        List<FriendData> friends = evt.data as List<FriendData>;
        // Data that is not a friend list is ignored.
        if (friends == null)
        {
            return;
        }

        // shuffling friends
        System.Random rng = new System.Random();
        // Fisher-Yates shuffle done in place, so it reorders the list held in the event data.
        for (int n = friends.Count - 1; n > 0; n--)
        {
            int k = rng.Next(n + 1);
            FriendData tmp = friends[n];
            friends[n] = friends[k];
            friends[k] = tmp;
        }

        // only 50 friends can be requested at the same time
        int max = friends.Count > 50 ? 50 : friends.Count;
        string[] ids = new string[max];

        for(int i = 0; i < max; i++)
        {
            if (friends[i].IsPlayer)
            {
                dispatcher.Dispatch(InboxEvents.SendDataRequest, new InboxData() { Interlocutor = friends[i].Id, Type = InboxType.GATE_REQUEST });
            }

            Debug.Log(friends[i].Name);

            ids[i] = friends[i].Id;
        }

        ServiceLocator.Instance.Insights.TrackEvent(110002, null);

        ServiceLocator.Instance.Facebook.AppRequest(new FacebookAppRequestData(ServiceLocator.Instance.Localization.Get("I need you to unlock the next adventure.Can you help me?"), null, null, ids, null, null, null, string.Empty, string.Empty, null) { Title = ServiceLocator.Instance.Localization.Get("Space Dog Journey"), Callback = OnFriendsInvite });

        ParseTracker.TrackGateRequest();

        // Dispatched without waiting for the Facebook callback, so it fires even if the request
        // later reports an error.
        dispatcher.Dispatch(InboxEvents.InviteFriendsSuccess);
	}

    private void OnFriendsInvite(FBResult result)
    {
        if (result.Error == null)
        {
            ServiceLocator.Instance.Insights.TrackEvent(110003, null);
        }
    }
}
