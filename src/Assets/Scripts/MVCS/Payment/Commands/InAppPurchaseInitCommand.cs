/*
 * Prepares the in-app purchase service. The injected delegate is set as the service's buy, consume
 * and products delegate. The product ids of every pack in the packs model are then passed to
 * Setup, and Initialize runs last.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class InAppPurchaseInitCommand : strange.extensions.command.impl.EventCommand
{
    [Inject]
    public Branono.IInAppPurchaseService InAppPurchaseService
    {
        get; set;
    }
    [Inject]
    public IInAppPurchaseServiceDelegate InAppPurchaseServiceDelegate
    {
        get; set;
    }
    [Inject]
    public IInAppPacksModel PacksModel
    {
        get; set;
    }

    public override void Execute()
    {
        Debug.Log("Executing InAppPurchase Init Command");
        InAppPurchaseService.BuyProductDelegate = this.InAppPurchaseServiceDelegate;
        InAppPurchaseService.ConsumeProductDelegate = this.InAppPurchaseServiceDelegate;
        InAppPurchaseService.GetProductsDelegate = this.InAppPurchaseServiceDelegate;

        TextAsset ta = Resources.Load<TextAsset>("AppCenterLocalData/packs.json");
        string json = ta.text;

        JSONArray packs = JSONArray.Parse(json);

        List<string> packNames = new List<string>();

        // Only product ids are collected, and the array keeps the model's order along with any
        // duplicates.
        foreach (Branono.InAppPack pack in PacksModel.PackList)
        {
            packNames.Add(pack.ProductId);
        }

        InAppPurchaseService.Setup(packNames.ToArray());
        InAppPurchaseService.Initialize();
    }

}
