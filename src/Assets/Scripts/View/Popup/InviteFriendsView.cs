/*
 * Builds the invite-friends popup. Initialize finds the close and invite buttons, the scroll view
 * and its select-all toggle, and hooks their clicks. LoadFriends places one prefab instance per
 * friend in a two-column layout, then loads avatars one after another. The select-all toggle flips
 * its checkmark and copies that state onto the friend entries, and Invite gathers the checked
 * entries into one dispatched request. Close destroys the parent object, and Clear unhooks the
 * three handlers.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Branono;
using strange.extensions.mediation.impl;

public class InviteFriendsView : EventView
{
	private const int MAX_FRIENDS = 50;
	private const int POSITION_RIGHT = 42;
	private const int POSITION_LEFT = -352;
	private const int POSITION_INIT = 170;
	
	private const string BUTTON_CLOSE = "CloseButton";
	private const string BUTTON_INVITE = "InvitButton";	
	private const string NAME_SCROLLVIEW = "ScrollView";
	private const string NAME_COCHE = "Coche";
	private const string NAME_ALL_FRIEND = "AllFriends";
		
	private GameObject closeButton;
	private GameObject inviteButton;
	private UIScrollView scrollView;
	private GameObject allFriends;

	public GameObject scrollablePrefab;	
	
	public void Initialize()
	{
		closeButton = transform.FindChild(BUTTON_CLOSE).gameObject;
		inviteButton = transform.FindChild(BUTTON_INVITE).gameObject;
		UIEventListener.Get(closeButton).onClick += OnClickClose;
		UIEventListener.Get(inviteButton).onClick += OnClickInvite;
		
		scrollView = transform.Find(NAME_SCROLLVIEW).GetComponent<UIScrollView>();		
		
		allFriends = scrollView.transform.FindChild(NAME_ALL_FRIEND).gameObject;
		UIEventListener.Get(allFriends).onClick += OnClickAllFriends;	
	}		
	
	public void LoadFriends(IFriendList friends)
	{
		List<FriendContainer> friendContainers = new List<FriendContainer>();		
		List<FriendData> friendsToDisplay = new List<FriendData>();
		foreach(FriendData friend in friends)			
			friendsToDisplay.Add(friend);		
		// Removes randomly chosen friends until at most MAX_FRIENDS remain, so a long list shows a
		// random subset of 50.
		while(friendsToDisplay.Count > MAX_FRIENDS)
			friendsToDisplay.RemoveAt(UnityEngine.Random.Range(0, friendsToDisplay.Count));
		
		UIScrollView us = scrollView.GetComponent<UIScrollView>();
		
		int i = 0;
        bool onLeft = false;
		float y = POSITION_INIT;
		foreach(FriendData friend in friendsToDisplay)
		{			
			GameObject go = (GameObject)Instantiate(scrollablePrefab);
			go.SetActive(true);						
			go.transform.parent = us.transform;
			go.transform.localScale = Vector3.one;
            // Entries alternate right and left, starting on the right, and y drops by 70 after
            // each right-column entry. The first entry sits alone at (42, 170), the second and
            // third share y 100 on the left and right, and the fourth and fifth share y 30.
            go.transform.localPosition = new Vector3((onLeft) ? POSITION_LEFT : POSITION_RIGHT, y, 0);

            onLeft = !onLeft;

            FriendContainer container = go.GetComponent<FriendContainer>();		
			container.FriendData = friend;
			
			friendContainers.Add(container);

            if(onLeft)
                y -= 70;    

			i++;
		}
		
		us.UpdateScrollbars();
		us.UpdatePosition();
		
		StartCoroutine(LoadAvatarCoroutine(friendContainers));
	}
	
	private IEnumerator LoadAvatarCoroutine(List<FriendContainer> friendContainers)
	{
		foreach(FriendContainer friendContainer in friendContainers)
		{
			// Each avatar coroutine is awaited before the next one starts, so avatars load
			// strictly in list order.
			yield return StartCoroutine(friendContainer.LoadAvatarCoroutine());
		}
	}
	
	private void OnClickAllFriends(GameObject sender)
	{			
		UISprite uiSprite = allFriends.transform.FindChild(NAME_COCHE).GetComponent<UISprite>();
		// The checkmark sprite's visibility is the select-all state itself. It overwrites the
		// checked flag of every entry, including entries toggled one by one.
		uiSprite.enabled = !uiSprite.enabled;
		
		for(int i = 0; i < scrollView.transform.childCount; i++)
		{
			FriendContainer container = scrollView.transform.GetChild(i).GetComponent<FriendContainer>();			
			if(container != null)
				container.IsChecked = uiSprite.enabled;
		}
	}
	
	private void OnClickClose(GameObject sender)
	{			
		Close();		
	}

	public void Close()
	{
		Destroy(transform.parent.gameObject);
	}
	
	private void OnClickInvite(GameObject sender)
	{			
		List<FriendData> friendDatas = new List<FriendData>();
		
		for(int i = 0; i < scrollView.transform.childCount; i++)
		{
			FriendContainer container = scrollView.transform.GetChild(i).GetComponent<FriendContainer>();			
			// Entries are read back from the scroll view's children, skipping those without a
			// FriendContainer. The request is dispatched even when nothing is checked.
			if(container != null && container.IsChecked)
				friendDatas.Add(container.FriendData);
		}
		
		dispatcher.Dispatch(InboxEvents.InviteFriendsRequest, friendDatas);		
	}

	public void Clear()
	{
		UIEventListener.Get(closeButton).onClick -= OnClickClose;
		UIEventListener.Get(inviteButton).onClick -= OnClickInvite;
		UIEventListener.Get(allFriends).onClick -= OnClickAllFriends;
	}
}
