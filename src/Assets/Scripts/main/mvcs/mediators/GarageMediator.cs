/*
 * Relays between the garage view and the rest of the game over two dispatchers. The view's own
 * dispatcher carries its requests and button actions, and the shared context dispatcher carries
 * commands out and replies back. Reads follow a request and reply pattern: a Get event from the
 * view is re-dispatched to the context, and the matching Return event is written into a view
 * property. Actions such as buying or upgrading forward the view's payload unchanged. OnRemove
 * requests a save and then detaches every listener that OnRegister attached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Facebook;
using Branono.Services;

public class GarageMediator : EventMediator {

	#region PROPERTIES
	[Inject]
	public GarageView View { get; set; }

	[Inject]
	public ISoundManager Sound { get; set;}
	#endregion

	#region STRANGE METHODS

	public override void OnRegister ()
	{
		base.OnRegister ();
		// Context listeners receive the Return replies and the Refresh signal, while view
		// listeners receive the view's requests and actions.
		dispatcher.AddListener (GarageEvents.Refresh, OnRefresh);
		dispatcher.AddListener (GarageEvents.ReturnItemList, OnReturnItemList);
		View.dispatcher.AddListener (GarageEvents.GetItemList, OnGetItemList);
		dispatcher.AddListener (GarageEvents.ReturnPurchasedItems, OnReturnPurchasedItems);
		View.dispatcher.AddListener (GarageEvents.GetPurchasedItems, OnGetPurchasedItems);
		dispatcher.AddListener (GarageEvents.ReturnEquipment, OnReturnEquipment);
		View.dispatcher.AddListener (GarageEvents.GetEquipment, OnGetEquipment);
		dispatcher.AddListener (GarageEvents.ReturnStarCount, OnReturnStarCount);
		View.dispatcher.AddListener (GarageEvents.GetStarCount, OnGetStarCount);
		dispatcher.AddListener (GarageEvents.ReturnViewedItems, OnReturnViewedItems);
		View.dispatcher.AddListener (GarageEvents.GetViewedItems, OnGetViewedItems);
		View.dispatcher.AddListener (GarageEvents.Close, OnClose);
		View.dispatcher.AddListener (GarageEvents.Continue, OnContinue);
		View.dispatcher.AddListener (GarageEvents.BuyItem, OnBoughtItem);
		View.dispatcher.AddListener (GarageEvents.UpgradeItem, OnUpgradedItem);
		View.dispatcher.AddListener (GarageEvents.ValidateItem, OnValidatedItem);
		View.dispatcher.AddListener (GarageEvents.AccelerateItem, OnAcceleratedItem);
		View.dispatcher.AddListener (GarageEvents.SetViewedItem, OnViewedItem);
		View.dispatcher.AddListener(FBEvent.OG, OnOpenGraphReceived);
		// Initialize runs after all listeners are attached, so any request the view sends while
		// initializing already has a handler, and its reply already has a receiver.
		View.Initialize ();
	}

	public override void OnRemove ()
	{
		// The save request goes out before any listener is detached. The removal list mirrors the
		// add list one for one, so any handler added in OnRegister must also be removed here.
		dispatcher.Dispatch (DataEvents.SaveGameDatas);
		dispatcher.RemoveListener (GarageEvents.Refresh, OnRefresh);
		dispatcher.RemoveListener (GarageEvents.ReturnItemList, OnReturnItemList);
		View.dispatcher.RemoveListener (GarageEvents.GetItemList, OnGetItemList);
		dispatcher.RemoveListener (GarageEvents.ReturnPurchasedItems, OnReturnPurchasedItems);
		View.dispatcher.RemoveListener (GarageEvents.GetPurchasedItems, OnGetPurchasedItems);
		dispatcher.RemoveListener (GarageEvents.ReturnEquipment, OnReturnEquipment);
		View.dispatcher.RemoveListener (GarageEvents.GetEquipment, OnGetEquipment);
		dispatcher.RemoveListener (GarageEvents.ReturnStarCount, OnReturnStarCount);
		View.dispatcher.RemoveListener (GarageEvents.GetStarCount, OnGetStarCount);
		dispatcher.RemoveListener (GarageEvents.ReturnViewedItems, OnReturnViewedItems);
		View.dispatcher.RemoveListener (GarageEvents.GetViewedItems, OnGetViewedItems);
		View.dispatcher.RemoveListener (GarageEvents.Close, OnClose);
		View.dispatcher.RemoveListener (GarageEvents.Continue, OnContinue);
		View.dispatcher.RemoveListener (GarageEvents.BuyItem, OnBoughtItem);
		View.dispatcher.RemoveListener (GarageEvents.UpgradeItem, OnUpgradedItem);
		View.dispatcher.RemoveListener (GarageEvents.ValidateItem, OnValidatedItem);
		View.dispatcher.RemoveListener (GarageEvents.AccelerateItem, OnAcceleratedItem);
		View.dispatcher.RemoveListener (GarageEvents.SetViewedItem, OnViewedItem);
		View.dispatcher.RemoveListener(FBEvent.OG, OnOpenGraphReceived);
		View.Clear ();
		base.OnRemove ();
	}

	protected void OnReturnViewedItems (IEvent evt)
	{
		// The as cast yields null rather than throwing when the payload is not an
		// IEnumerable<int>, so the view can receive null.
		IEnumerable<int> data = evt.data as IEnumerable<int>;
		View.ViewedItems = data;
	}

	protected void OnGetViewedItems (IEvent evt)
	{
		// This uses the same event key on a different dispatcher: the view's request moves to the
		// context, and the answer comes back through OnReturnViewedItems.
		dispatcher.Dispatch (GarageEvents.GetViewedItems);
	}

	protected void OnOpenGraphReceived (IEvent evt)
	{
		// Open Graph payloads from the view are passed on untouched.
		dispatcher.Dispatch (FBEvent.OG, evt.data);
	}

	protected void OnBoughtItem (IEvent evt)
	{
		dispatcher.Dispatch (GarageEvents.BuyItem, evt.data);
	}
	
	protected void OnUpgradedItem (IEvent evt)
	{
		dispatcher.Dispatch (GarageEvents.UpgradeItem, evt.data);
	}
	
	protected void OnValidatedItem (IEvent evt)
	{
		dispatcher.Dispatch (GarageEvents.ValidateItem, evt.data);
	}
	
	protected void OnAcceleratedItem (IEvent evt)
	{
		dispatcher.Dispatch (GarageEvents.AccelerateItem, evt.data);
	}

	protected void OnViewedItem (IEvent evt)
	{
		dispatcher.Dispatch (GarageEvents.SetViewedItem, evt.data);
		// After an item is marked as viewed, HasNewItem is raised so the new-item state is
		// evaluated again. HUDHomeShopMediator raises the same event.
		dispatcher.Dispatch (GarageEvents.HasNewItem);
	}

	protected void OnContinue ()
	{
		
		dispatcher.Dispatch (PopupEvents.ExecuteCommandLaunchGame);
		Sound.PlaySoundFX ("btnPlay", false);
	}

	protected void OnClose ()
	{
		// Closing dispatches the popup Continue event. Launching the game is done only by
		// OnContinue.
		dispatcher.Dispatch (PopupEvents.Continue);
	}

	protected void OnGetStarCount ()
	{
		dispatcher.Dispatch (GarageEvents.GetStarCount);
	}

	protected void OnReturnStarCount (IEvent e)
	{
		// This is an unboxing cast, so a null or non-int payload throws here.
		View.StarCount = (int)e.data;
	}

	protected void OnGetEquipment ()
	{
		// Unlike the other Get handlers, this one does not re-dispatch the view's event key.
		// Equipment is requested through GetEquipmentCommand, and the reply arrives on
		// ReturnEquipment.
		dispatcher.Dispatch (GarageEvents.GetEquipmentCommand);
	}

	protected void OnReturnEquipment (IEvent e)
	{
		View.Equipment = (Equipment) e.data;
	}

	protected void OnGetItemList ()
	{
		dispatcher.Dispatch (GarageEvents.GetItemList);
	}

	protected void OnReturnItemList (IEvent e)
	{
		// The direct casts in these reply handlers throw InvalidCastException when the payload has
		// another type.
		View.ItemList = (ItemList)e.data;
	}
	
	protected void OnGetPurchasedItems ()
	{
		dispatcher.Dispatch (GarageEvents.GetPurchasedItems);
	}

	protected void OnReturnPurchasedItems (IEvent evt)
	{
		View.PurchasedItems = (IEnumerable<PurchasedItem>)evt.data;
	}

	protected void OnRefresh (IEvent evt)
	{
		// Refresh carries a boxed int for the view, and a null payload throws on unboxing.
		View.Refresh((int)evt.data);
	}
	#endregion
}
