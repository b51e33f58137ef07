/*
 * Adapts the static Google in-app billing events into per-call success and failure callbacks. The
 * constructor subscribes to the plugin's events, and Dispose removes those subscriptions and
 * unbinds the billing service. Until Dispose runs, the static events keep a reference to the
 * instance and keep invoking it. Init, GetProduct, PurchaseProduct and ConsumeProduct each store
 * their callback pair in fields and then call GoogleIAB. When the matching event fires, the
 * private handler wraps the plugin objects in ProductInfo or PurchaseInfo and calls the stored
 * delegate. Only one pair per operation kind is kept, so a second request of the same kind sent
 * before the first answers routes both answers to the newer pair.
 */
using System.Collections.Generic;
public class PurchaseListener
{
    private OnSuccessInit _successInit;
    private OnFailedInit _failedInit;

    private OnSuccessGetProduct _successGetProduct;
    private OnFailedGetProduct _failedGetProduct;

    private OnSuccessPurchase _successPurchase;
    private OnFailedPurchase _failedPurchase;

    private OnSuccessGetPurchasedList _successGetPurchasedList;
    private OnFailedGetPurchasedList _failedGetPurchasedList;
    /// <summary>
    /// Filled by successGetProduct with the purchases that the inventory query reported.
    /// GetPurchasedProductList reads it, so it stays null until a product query has succeeded.
    /// </summary>
    private List<PurchaseInfo> purchasedPruductList;

    private OnSuccessConsume _successConsume;
    private OnFailedConsume _failedConsume;

    public PurchaseListener()
    {
        GoogleIABManager.billingSupportedEvent += successInit;
        GoogleIABManager.billingNotSupportedEvent += failedInit;

        GoogleIABManager.queryInventorySucceededEvent += successGetProduct;
        GoogleIABManager.queryInventoryFailedEvent += failedGetProduct;

        GoogleIABManager.purchaseSucceededEvent += successPurchase;
        GoogleIABManager.purchaseFailedEvent += failedPurchase;

        GoogleIABManager.consumePurchaseSucceededEvent += successConsume;
        GoogleIABManager.consumePurchaseFailedEvent += failedConsume;
    }

    public void Dispose()
    {
        GoogleIABManager.billingSupportedEvent -= successInit;
        GoogleIABManager.billingNotSupportedEvent -= failedInit;

        GoogleIABManager.queryInventorySucceededEvent -= successGetProduct;
        GoogleIABManager.queryInventoryFailedEvent -= failedGetProduct;

        GoogleIABManager.purchaseSucceededEvent -= successPurchase;
        GoogleIABManager.purchaseFailedEvent -= failedPurchase;

        GoogleIABManager.consumePurchaseSucceededEvent -= this.successConsume;
        GoogleIABManager.consumePurchaseFailedEvent -= this.failedConsume;
        GoogleIAB.unbindService();
    }

    #region Init

    /// <summary>
    /// Must run before the other operations. The outcome arrives through billingSupportedEvent or
    /// billingNotSupportedEvent, which then call onSuccess or onFail.
    /// </summary>
    public void Init(string googlePlayLicenseKey, OnSuccessInit onSuccess, OnFailedInit onFail)
    {
        _successInit = onSuccess;
        _failedInit = onFail;
        GoogleIAB.init(googlePlayLicenseKey);
    }

    private void successInit()
    {
        _successInit();
    }

    private void failedInit(string error)
    {
        _failedInit(error);
    }

    #endregion
    #region GetProduct

    public void GetProduct(string[] productID, OnSuccessGetProduct onSuccess, OnFailedGetProduct onFail)
    {
        _successGetProduct = onSuccess;
        _failedGetProduct = onFail;
        GoogleIAB.queryInventory(productID);
    }

    /// <summary>
    /// One inventory answer carries both owned purchases and SKU details. The purchases are cached
    /// for GetPurchasedProductList, and only the SKU list goes to the caller. Each answer replaces
    /// the cache with a new list.
    /// </summary>
    private void successGetProduct(List<GooglePurchase> purchase, List<GoogleSkuInfo> info)
    {
        purchasedPruductList = new List<PurchaseInfo>();
        foreach (var value in purchase)
        {
            purchasedPruductList.Add(new PurchaseInfo(value));
        }

        var productInfoList = new List<ProductInfo>();
        foreach (var value in info)
        {
            productInfoList.Add(new ProductInfo(value));
        }
        _successGetProduct(productInfoList);
    }

    private void failedGetProduct(string error)
    {
        _failedGetProduct(error);
    }

    #endregion
    #region Purchase

    public void PurchaseProduct(string productID, OnSuccessPurchase onSucess, OnFailedPurchase onFail)
    {
        _successPurchase = onSucess;
        _failedPurchase = onFail;

        // The developer payload is the user ID with a prefix; for example, user 42 gives
        // "user_id:42".
        string cv_id = "user_id:" + User.GetUserId();
        GoogleIAB.purchaseProduct(productID, cv_id);
    }

    private void successPurchase(GooglePurchase purchase)
    {
        _successPurchase(new PurchaseInfo(purchase));
    }

    private void failedPurchase(string error)
    {
        _failedPurchase(error);
    }

    private void purchaseCancelledEvent(string error)
    {
        _failedPurchase(error);
    }

    #endregion
    #region GetPurchasedProductList

    /// <summary>
    /// Makes no store call. It answers synchronously from the list cached by the last successful
    /// GetProduct, or fails with a fixed message when no query has succeeded yet.
    /// </summary>
    public void GetPurchasedProductList(OnSuccessGetPurchasedList onSuccess, OnFailedGetPurchasedList onFail)
    {
        _successGetPurchasedList = onSuccess;
        _failedGetPurchasedList = onFail;

        if (purchasedPruductList != null)
        {
            this.successGetPurchasedProductList(purchasedPruductList);
        }
        else
        {
            _failedGetPurchasedList("購入済み商品の取得に失敗しました");
        }
    }

    private void successGetPurchasedProductList(List<PurchaseInfo> info)
    {
        _successGetPurchasedList(info);
    }

    private void failedGetPurchasedProductList(string error)
    {
        _failedGetPurchasedList(error);
    }

    #endregion
    #region Consume

    /// <summary>
    /// Consume results reach only the most recently stored pair, so when several consumes are
    /// issued in a row, every result goes to the last caller's callbacks.
    /// </summary>
    public void ConsumeProduct(string productID, OnSuccessConsume onSuccess, OnFailedConsume onFail)
    {
        _successConsume = onSuccess;
        _failedConsume = onFail;
        GoogleIAB.consumeProduct(productID);
    }

    private void successConsume(GooglePurchase purchase)
    {
        _successConsume(new PurchaseInfo(purchase));
    }

    private void failedConsume(string error)
    {
        _failedConsume(error);
    }

    #endregion
    #region Delegate

    /// <summary>
    /// Callback types for each operation. The failure callbacks receive an error string.
    /// </summary>
    public delegate void OnSuccessInit();

    public delegate void OnFailedInit(string error);

    public delegate void OnSuccessGetProduct(List<ProductInfo> info);

    public delegate void OnFailedGetProduct(string error);

    public delegate void OnSuccessPurchase(PurchaseInfo purchase);

    public delegate void OnFailedPurchase(string error);

    public delegate void OnSuccessGetPurchasedList(List<PurchaseInfo> purchasedList);

    public delegate void OnFailedGetPurchasedList(string error);

    public delegate void OnSuccessConsume(PurchaseInfo purchase);

    public delegate void OnFailedConsume(string error);
    #endregion
}
