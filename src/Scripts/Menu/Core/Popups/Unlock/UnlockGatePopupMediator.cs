/*
 * Connects the unlock-gate popup view to the rest of the menu through events. On registration it
 * initializes the view and forwards the view's ask-friend and buy clicks to the context
 * dispatcher. It also subscribes to friend, nightmare and balancing-data replies from the context.
 * It sends the requests for unlock-popup data and balancing data only after those listeners are
 * attached, so the replies reach the handlers. OnRemove detaches the same five listeners and
 * clears the view before the base cleanup.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.impl;

public class UnlockGatePopupMediator : EventMediator
{
	[Inject]
	public UnlockGatePopupView View {get;set;}

	public override void OnRegister ()
	{
		base.OnRegister ();

		View.Initialize();
		
		View.dispatcher.AddListener (PopupEvents.ClickAskFriendBtn, OnClickAskFriend);
		
		View.dispatcher.AddListener (DataEvents.BuyGate, OnBuyButtonClick);
		
		dispatcher.AddListener (PopupEvents.RefreshFriendsGatePopup, OnRefreshFriends);

		dispatcher.AddListener (PopupEvents.RefreshNightmareGatePopup, OnRefreshNightmare);

		dispatcher.AddListener(DataEvents.RefreshBalancingData, OnBalancingDataRefreshed);

		dispatcher.Dispatch (PopupEvents.RefreshDataUnlockPopup);
		dispatcher.Dispatch (DataEvents.GetBalancingData);

		Branono.ServiceLocator.Instance.Insights.TrackEvent(150001, null, -1);
	}

	private void OnBalancingDataRefreshed(IEvent evt)
	{
		IBalancingData balancingData = (IBalancingData)evt.data;
		// When the balancing data is not filled, both gate costs fall back to the Constants
		// values. GateReducePrice is copied as-is in either case, and UpdateButton runs only after
		// all three are set.
		View.FirstGateSoftCreditCost = balancingData.IsFilled ? balancingData.FirstGateSoftCreditCost : Constants.FIRST_GATE_SOFTCREDIT_COST;
		View.CommonGateSoftCreditCost = balancingData.IsFilled ? balancingData.CommonGateSoftCreditCost : Constants.COMMON_GATE_SOFTCREDIT_COST;
		View.GateReducePrice = balancingData.GateReducePrice;
		View.UpdateButton();
	}
	
	
	private void OnBuyButtonClick (IEvent evt)
	{
		// Relays the view's BuyGate event, with its payload unchanged, onto the context
		// dispatcher, whose command binding for DataEvents.BuyGate runs BuyGateCommand.
		dispatcher.Dispatch (DataEvents.BuyGate, evt.data);
	}
	
	//FRIENDS
	private void OnRefreshFriends (IEvent evt)
	{
		List<string> friends = (List<string>)evt.data;
		
		// Fills at most three friend slots in order, and entries past the third are ignored. Each
		// entry present increments View.FriendsCount and updates the matching slot. For a two-name
		// list, FriendsCount rises by two and Friend1 and Friend2 are set, while an empty list
		// changes nothing.
		if (friends.Count >= 1) {
			View.FriendsCount++;
			View.UpdateFriend ("Friend1", friends [0]);
		}
		
		if (friends.Count >= 2) {
			View.FriendsCount++;
			View.UpdateFriend ("Friend2", friends [1]);
		}
		
		if (friends.Count >= 3) {
			View.FriendsCount++;
			View.UpdateFriend ("Friend3", friends [2]);
		}
	}
	
	private void OnRefreshNightmare (IEvent evt)
	{
		View.UpdateNightmare (((string)(evt.data)));
	}
	
	private void OnClickAskFriend ()
	{
		dispatcher.Dispatch (PopupEvents.AskFriendCommand);
	}

	public override void OnRemove ()
	{
		View.dispatcher.RemoveListener (PopupEvents.ClickAskFriendBtn, OnClickAskFriend);
		View.dispatcher.RemoveListener (DataEvents.BuyGate, OnBuyButtonClick);
		
		dispatcher.RemoveListener (PopupEvents.RefreshFriendsGatePopup, OnRefreshFriends);

		dispatcher.RemoveListener (PopupEvents.RefreshNightmareGatePopup, OnRefreshNightmare);

		dispatcher.RemoveListener(DataEvents.RefreshBalancingData, OnBalancingDataRefreshed);

		View.Clear ();
		
		base.OnRemove();
	}
}
