/*
 * Gathers the user's friend list for the inbox. It waits for the social adapter to initialize and
 * checks that the friends permission is granted, asking for it through a login if not. It then
 * requests playing friends and invitable friends in parallel, and both replies fill one shared
 * list. Four flags track which replies arrived and which succeeded. Once both replies are in and
 * at least one succeeded, the list is stored in FriendList and success events are dispatched. A
 * FriendList that is already populated skips the requests.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Branono.Services;
using Branono.Utils;
using Facebook;

public class GetInboxFriendsCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IPlayerData PlayerData{ get; set; }

	[Inject]
	public Branono.Services.IFacebookAdapter FacebookAdapter{ get; set; }
	
	[Inject]
	public IFriendList FriendList{ get; set; }

	/// <summary>
	/// Set only when the matching reply had no error, and TryComplete needs at least one of the two
	/// success flags.
	/// </summary>
	private bool getFriendsSuccess;
	private bool getInvitableFriendsSuccess;
	/// <summary>
	/// Set on any reply, successful or not, so TryComplete can wait for both.
	/// </summary>
	private bool getFriendsReceived;
	private bool getInvitableFriendsReceived;

	private List<FriendData> friends;

	public override void Execute()
	{
		friends = new List<FriendData>();
		// If the adapter is already initialized the chain starts now, and otherwise it waits for
		// the Ready event.
		if(FacebookAdapter.IsInitialized)
		{
			OnInboxReady();
		}
		else
		{
			dispatcher.AddListener(InboxEvents.Ready, OnInboxReady);
		}
	}
	
	private void OnInboxReady ()
	{
		dispatcher.RemoveListener(InboxEvents.Ready, OnInboxReady);
		if(FacebookAdapter.IsLoggedIn)
		{
			RequestPermissions();
		}
	}

	private void RequestPermissions ()
	{
		FacebookAdapter.Api(new FacebookApiData("/me/permissions", Facebook.HttpMethod.GET, OnRequestPermissionsDone));
	}

	private void OnRequestPermissionsDone (FBResult result)
	{
		Debug.Log(result.Text);
		if(FacebookUtils.CheckForGrantedPermission(result, "user_friends"))
		{
			GetFriends();
		}
		else
		{
			// Asks for the missing permission through a login. When that returns, it
			// re-initializes the cloud layer and goes on to fetch friends whatever the login
			// result was.
			dispatcher.Dispatch(FBEvent.LOGIN, new FacebookLoginData("user_friends", (FBResult loginResult)=>
				{
					dispatcher.Dispatch(CloudEvent.INITIALIZE);
					GetFriends();
				}));
		}
	}

	private void GetFriends()
	{
		if(FacebookAdapter.IsLoggedIn)
		{
			if(!FriendList.IsPopulated)
			{
				dispatcher.Dispatch(FBEvent.API, new FacebookApiData("/me/friends", Facebook.HttpMethod.GET, GetFriendsCallback));
				dispatcher.Dispatch(FBEvent.API, new FacebookApiData("/me/invitable_friends", Facebook.HttpMethod.GET, GetInvitableFriendsCallback));
			}
			else
			{
				OnFriendsRetrieved();
			}
		}
	}
	
	private void GetFriendsCallback(FBResult result)
	{
		getFriendsReceived = true;
		if(result.Error == null)
		{
			JSONObject jsonResult = JSONObject.Parse(result.Text);
			JSONArray playerList = jsonResult["data"].Array;
			for (int i=0; i<playerList.Length; i++)
			{
				friends.Add(new FriendData()
				            {
					Id = playerList[i].Obj["id"].Str,
					Name = playerList[i].Obj["name"].Str,
					Picture = FacebookUserUtils.GetPictureUrl(playerList[i].Obj["id"].Str),
					IsPlayer = true
				});
			}
			getFriendsSuccess = true;
		}
		TryComplete();
	}

	private void GetInvitableFriendsCallback(FBResult result)
	{
		getInvitableFriendsReceived = true;
		if(result.Error == null)
		{
			JSONObject jsonResult = JSONObject.Parse(result.Text);
			JSONArray playerList = jsonResult["data"].Array;
			for (int i=0; i<playerList.Length; i++)
			{
				friends.Add(new FriendData()
				            {
					Id = playerList[i].Obj["id"].Str,
					Name = playerList[i].Obj["name"].Str,
					Picture = playerList[i].Obj["picture"].Obj["data"].Obj["url"].Str
				});
			}
			getInvitableFriendsSuccess = true;
		}
		TryComplete();
	}

	private void TryComplete()
	{
		if(getFriendsReceived && getInvitableFriendsReceived)
		{
			// Example: if the friends reply succeeds and the invitable reply fails, the stored
			// list holds only playing friends. If both fail, nothing is dispatched.
			if(getFriendsSuccess || getInvitableFriendsSuccess)
			{
				FriendList.Populate(friends);

				OnFriendsRetrieved();
			}
		}
	}
	
	private void OnFriendsRetrieved()
	{
		dispatcher.RemoveListener(InboxEvents.Ready, OnInboxReady);
		dispatcher.Dispatch(InboxEvents.GetFriendsSuccess, FriendList);
		dispatcher.Dispatch(DataEvents.RefreshFriendList, FriendList);
	}
}
