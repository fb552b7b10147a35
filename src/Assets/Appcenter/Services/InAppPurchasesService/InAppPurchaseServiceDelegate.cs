/*
 * Handles the store's callbacks for loading, buying and consuming products, and turns them into
 * model updates and events. A successful purchase is sent for validation. Whether validation
 * succeeds or fails, the product's pack decides the next step. Consumable packs go through Consume
 * and are credited in ConsumeSucceeded; other packs are credited at once. Both paths close the
 * pending transaction after crediting. Loaded products replace the contents of the products model
 * and are broadcast on the cross-context dispatcher.
 */
using UnityEngine;
using System.Collections.Generic;
using Branono;

public class InAppPurchaseServiceDelegate : IInAppPurchaseGetProductsDelegate, IInAppPurchaseBuyProductDelegate, IInAppPurchaseConsumeProductDelegate, IInAppPurchaseServiceDelegate {

  #region Injection
  [Inject]
  public IInAppProductsModel  InAppProductsModel    { get; set; }

  [Inject]
  public IInAppPacksModel  InAppPacksModel    { get; set; }
  
  [Inject]
  public IInAppPurchaseService  InAppPurchaseService    { get; set; }
  
  [Inject(strange.extensions.context.api.ContextKeys.CONTEXT_DISPATCHER)]
  public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher Dispatcher { get;set; }

  [Inject(strange.extensions.context.api.ContextKeys.CROSS_CONTEXT_DISPATCHER)]
  public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher CrossDispatcher { get;set; }

  #endregion
  
  #region IInAppPurchaseBuyProductDelegate implementation
  
  public void PurchaseSucceeded (InAppPurchaseTransaction transaction) {
    Debug.Log ("Purchase Succeeded");
    // Nothing is credited yet; the validation callbacks below carry the same transaction forward.
    InAppPurchaseService.ValidatePurchase(transaction.TransactionId);
  }

  public void PurchaseValidationSucceeded (InAppPurchaseTransaction transaction) {
    Debug.Log ("Purchase Validation Succeeded");
    PurchaseValidationDone(transaction);
  }
  
  public void PurchaseValidationFailed (InAppPurchaseTransaction transaction) {
    Debug.Log ("Purchase Validation Failed");
    PurchaseValidationDone(transaction);
  }

  /// <summary>
  /// Both validation outcomes end here, so a failed validation still consumes or closes the
  /// transaction. Whether goods are given is decided later by transaction.IsValid in
  /// CreditPurchasedGoods.
  /// </summary>
  private void PurchaseValidationDone (InAppPurchaseTransaction transaction) {

    string productId = transaction.ProductId;
    InAppPack pack = InAppPacksModel.GetPack(productId);

    // Consumable packs are credited and closed only after ConsumeSucceeded reports back;
    // non-consumables are credited and closed right away.
    if(pack.Consumable) {
      InAppPurchaseService.Consume(transaction);
    } else {
      CreditPurchasedGoods(transaction);
      InAppPurchaseService.ClosePendingTransaction(transaction.TransactionId);
    }
  }
  public void PurchaseFailed () {
    Debug.Log ("Purchase Failed");
  }

  #endregion
  #region IInAppPurchaseConsumeProductDelegate implementation
  
  public void ConsumeSucceeded (InAppPurchaseTransaction transaction) {
    Debug.Log ("Consume Succeeded");
    CreditPurchasedGoods(transaction);
    InAppPurchaseService.ClosePendingTransaction(transaction.TransactionId);
  }
  
  public void ConsumeFailed (InAppPurchaseTransaction transaction) {
  }
  #endregion
  #region IInAppPurchaseGetProductsDelegate implementation
  
  public void ProductsLoadSucceeded (List<InAppPurchaseProduct> productsList) {

    // Both collections are emptied first, so a reload replaces the previous product set instead of
    // adding to it.
    InAppProductsModel.ProductsList.Clear();
    InAppProductsModel.ProductsDict.Clear();

    foreach (InAppPurchaseProduct item in productsList) {
      InAppProductsModel.ProductsList.Add(item);
      InAppProductsModel.ProductsDict.Add(item.ProductIdentifier, item);
    }

    Debug.Log ("Products Load Succeeded");
    // Uses the cross-context dispatcher, unlike PRODUCT_BOUGHT, which goes on the context
    // dispatcher.
    CrossDispatcher.Dispatch(ResponseEvent.PRODUCTS_LIST, this.InAppProductsModel.ProductsList);
    Debug.Log ("Products List Dispatched");
  }
  
  public void ProductsLoadFailed () {
    Debug.Log ("Products Load Failed");
  }
  #endregion

  /// <summary>
  /// Called just before the pending transaction is closed. An invalid transaction is still closed,
  /// but no PRODUCT_BOUGHT event is sent for it.
  /// </summary>
  public void CreditPurchasedGoods (InAppPurchaseTransaction transaction) {
    if(transaction.IsValid) {
      Debug.Log("Transaction valid and goods credited : " + transaction.ProductId);
      Dispatcher.Dispatch(InAppPurchaseEvent.PRODUCT_BOUGHT, transaction.ProductId);
    } else {
      Debug.Log("Transaction invalid and goods not credited : " + transaction.ProductId);
    }
    
  }
}
