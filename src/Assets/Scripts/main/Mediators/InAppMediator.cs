/*
 * Connects the in-app purchase popup view to the application's event bus. On registration it
 * requests the products and the pack list. When the list arrives, it fills a scrollable grid with
 * one prefab clone per pack, and it relays the view's close event outward.
 */
using strange.extensions.mediation.impl;
using Branono;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;
using UnityEngine;

public class InAppMediator : EventMediator
{
    [Inject]
    public InAppView View { get; set; }

    public InAppMediator()
    {

    }

    // This is run for all mediators when the context builds!!
    public override void OnRegister()
    {
        base.OnRegister();
        View.Initialize();

        View.dispatcher.AddListener(PopupEvents.CloseInAppPopup, OnClosePopup);
        // Subscribed before the request below is dispatched, so a response delivered during that
        // dispatch still reaches OnPacksListResponse.
        dispatcher.AddListener(ResponseEvent.PACKS_LIST, OnPacksListResponse);

        dispatcher.Dispatch(InAppPurchaseEvent.GET_PRODUCTS);
        dispatcher.Dispatch(RequestEvent.PACKS_LIST);
        dispatcher.Dispatch(AdjustEvent.TRACK_EVENT, "vqn4yb");

    }

    void OnPacksListResponse(IEvent evt)
    {
        UIScrollView scrollview = View.transform.Find("ScrollView").GetComponent<UIScrollView>();
        UIGrid grid = scrollview.transform.Find("ScrollContent").GetComponent<UIGrid>();

        for (int i = 0; i < grid.transform.childCount; i++)
        {
            grid.RemoveChild(grid.transform.GetChild(i));
            Destroy(grid.transform.GetChild(i).gameObject);
        }

        if (evt.data == null)
            return;

        // Data of any type other than a list of packs is ignored just like null.
        List<InAppPack> packs = evt.data as List<InAppPack>;
        if (packs == null)
            return;

        // Sorts ascending by Index, so packs with Index 3, 1, 2 are cloned and added to the grid
        // in the order 1, 2, 3.
        packs.Sort(new System.Comparison<InAppPack>((a,b) => { return a.Index.CompareTo(b.Index); }));

        foreach (InAppPack pack in packs)
        {
            GameObject packGO = Resources.Load<GameObject>("Prefabs/ContenerOffer");
            GameObject clone = Instantiate(packGO) as GameObject;
            // The clone takes its pack's ProductId as its name, the only pack data written onto it
            // here.
            clone.name = pack.ProductId;
            grid.AddChild(clone.transform);
            NGUITools.BringForward(clone);
            clone.transform.localScale = Vector3.one;
        }

        scrollview.UpdateScrollbars();
        scrollview.UpdatePosition();
    }

    void OnClosePopup()
    {
        // The listener sits on the view's dispatcher, so re-dispatching the close event on the
        // context dispatcher does not call back into this method.
        dispatcher.Dispatch(MediaEvent.SHOW_BANNER);
        dispatcher.Dispatch(PopupEvents.CloseInAppPopup);
    }

    public override void OnRemove()
    {
        View.dispatcher.RemoveListener(PopupEvents.CloseInAppPopup, OnClosePopup);
        dispatcher.RemoveListener(ResponseEvent.PACKS_LIST, OnPacksListResponse);

        View.Clear();

        base.OnRemove();
    }

}
