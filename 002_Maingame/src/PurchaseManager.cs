/*
 * Drives the shop's billing sequence on top of PurchaseListener. SetProductKey takes product IDs
 * from a server response, starts a timeout watcher and initializes billing. A successful init
 * chains into a product query, shop button creation and a check for purchases that are still
 * owned; those purchases go to ShopBuyItemManager for server registration. A purchase button press
 * runs a store purchase, and ShopBuyItemManager registers the result with the server before
 * calling back into ConsumePurchasedProduct. The loading panel's active state acts as the busy
 * flag that blocks a second purchase. An init or query failure shows a dialog whose OK button
 * disposes the listener.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class PurchaseManager : SingletonMonoBehaviour<PurchaseManager>
{
    private PurchaseListener purchaseListener;
    /// <summary>
    /// Filled from the keys of the server's product_list dictionary and passed unchanged to the
    /// inventory query.
    /// </summary>
    private string[] android_ProductKey;
    private string[] iOS_ProductKey;

    private string GooglePlayLisenceKey = CryptAES.getDecryptStringKey("ENCRYPTED_GOOGLE_PLAY_LICENSE_KEY_PLACEHOLDER", Defs.KEY_STORE_KEY);

    [SerializeField]
    private GameObject _loadingPanel;
    /// <summary>
    /// Shared between CheckInit and the init callbacks. Either callback sets it to stop the timeout
    /// loop, and the loop sets it itself on timeout.
    /// </summary>
    private bool _initCheckFlg;

    public void SetProductKey(APIResult result)
    {
        this.SetAndroidProductKey(result);
    }

    /// <summary>
    /// シーンが遷移した時に購入可能アイテムを取得
    /// </summary>
    /// <param name="product"></param>
    private void SetAndroidProductKey(APIResult product)
    {
        int i = 0;

        // Only the dictionary keys are used as product IDs; their order follows the dictionary's
        // enumeration.
        var dic = (Dictionary<string, object>)product.data["product_list"];
        android_ProductKey = new string[dic.Count];

        foreach (string getKey in dic.Keys)
        {
            android_ProductKey[i] = getKey;
            i++;
        }

        _initCheckFlg = false;
        // The flag is reset before the watcher starts, so a true value left from an earlier run
        // does not end the new loop at once.
        this.StartCoroutine("CheckInit");

        purchaseListener = new PurchaseListener();
        purchaseListener.Init(GooglePlayLisenceKey, OnSuccessInit, OnFailedInit);
    }

    private void SetIOSProductKey(APIResult product)
    {
        int i = 0;

        var dic = (Dictionary<string, object>)product.data["product_list"];
        iOS_ProductKey = new string[dic.Count];

        foreach (string getKey in dic.Keys)
        {
            iOS_ProductKey[i] = getKey;
            i++;
        }
        _initCheckFlg = false;
        this.StartCoroutine("CheckInit");

        purchaseListener = new PurchaseListener();
        purchaseListener.Init(GooglePlayLisenceKey, OnSuccessInit, OnFailedInit);
    }

    // タイムアウト・正常終了以外の処理が無い為、開発での端末が制約の中間辺りの時間に期待しシンプルにしています
    // 正常・異常終了時に毎回停止されます。
    /// <summary>
    /// ストアとの接続の確認
    /// </summary>
    IEnumerator CheckInit()
    {
        // 通信開始時間
        float requestTime = Time.time;
        // 最大待機
        float timeOutSec = 30;

        // Polls every 0.2 seconds. With timeOutSec at 30, the loop gives up after about 150 checks
        // and reports failure through OnFailedInit, which shows the error dialog.
        while(!_initCheckFlg)
        {
            if ((Time.time - requestTime) < timeOutSec)
            {
                // 自己待機
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                // タイムアウト
                _initCheckFlg = true;
                this.OnFailedInit("CheckInit error");
                yield break;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    private void OnSuccessInit()
    {
        _initCheckFlg = true;
        // Init succeeded, so the IDs taken from the server are queried; the product results
        // continue in OnSuccessGetProduct.
        purchaseListener.GetProduct(android_ProductKey, OnSuccessGetProduct, OnFailedGetProduct);
    }
    private void OnFailedInit(string error)
    {
        _initCheckFlg = true;
        SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(600, 175);
        SingletonMonoBehaviour<CommonDialog>.Instance.Title = "通信エラー";
        SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = "課金情報の設定に失敗しました。";
        // Pressing OK releases the billing listener and returns the shop panel to age selection
        // through ErrorPanelCtr.
        SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton("OK", new System.Action(() =>
        {
            this.purchaseListener.Dispose();
            SingletonMonoBehaviour<ShopBuyItemManager>.Instance.ErrorPanelCtr();
        }));
        SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
        _loadingPanel.SetActive(false);
    }

    private void OnSuccessGetProduct(List<ProductInfo> info)
    {
        Lg.d("購入可能アイテム : " + info.Count);

        foreach (var item in info)
        {
            Lg.d("id:" + item.productID + " title:" + item.title + " price:" + item.price);
        }
        // Button creation uses the server item data held by ShopBuyItemManager, while the titles
        // come from the store's product details.
        InitPurchaseButtons(info);

        SingletonMonoBehaviour<ShopBuyItemManager>.Instance.CallCreateItemBtn();

        //ここでtextをセット
        SingletonMonoBehaviour<ShopGUIManager>.Instance.SetItemTitle(info);

        // Runs only after the inventory answer has filled the listener's cache, which
        // GetPurchasedProductList reads.
        purchaseListener.GetPurchasedProductList(OnSuccessGetPurchasedList, OnFailedGetPurchasedList);
    }

    private void OnFailedGetProduct(string err)
    {
        Lg.d("商品一覧の取得失敗 " + err);
        SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(600, 175);
        SingletonMonoBehaviour<CommonDialog>.Instance.Title = "通信エラー";
        SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = "課金情報の取得に失敗しました。";
        SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton("OK", new System.Action(() =>
        {
            this.purchaseListener.Dispose();
            SingletonMonoBehaviour<ShopBuyItemManager>.Instance.ErrorPanelCtr();
        }));
        SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
        _loadingPanel.SetActive(false);
    }

    private void OnSuccessGetPurchasedList(List<PurchaseInfo> info)
    {
        this._loadingPanel.SetActive(false);

        Lg.d("購入済みアイテム:OnSuccessGetPurchasedList");
        foreach (var item in info)
        {
            Lg.d("id:" + item.productID);
        }

        // Each listed purchase is registered with the server one at a time and consumed only after
        // the server accepts it.
        if (info.Count >= 1)
        {
            // consumeの前にサーバーの送信処理を挟む
            SingletonMonoBehaviour<ShopBuyItemManager>.Instance.RetryConnect(info);
        }
    }

    private void OnFailedGetPurchasedList(string err)
    {
        Lg.d("購入済みアイテムの取得失敗");
    }

    private void InitPurchaseButtons(List<ProductInfo> info)
    {
    }

    private void InitConsumeButtons(List<PurchaseInfo> info)
    {
    }

    public void OnPressedPurchaseButton(string productID)
    {
        // An active loading panel means work is in progress, so repeated taps are ignored until
        // the panel is hidden.
        if (this._loadingPanel.activeSelf)
        {
            return;
        }

        this._loadingPanel.SetActive(true);

        purchaseListener.PurchaseProduct(productID, OnSuccessPurchase, OnFailedPurchase);
    }

    private void OnSuccessPurchase(PurchaseInfo purchase)
    {
        Lg.d("購入成功" + purchase.productID);

        // Kept visible while the server registration started below runs.
        _loadingPanel.SetActive(true);

        SingletonMonoBehaviour<ShopBuyItemManager>.Instance.CallSetRegistrationPurchase(purchase);
    }

    private void OnFailedPurchase(string error)
    {
        this._loadingPanel.SetActive(false);
    }

    public void ConsumePurchasedProduct(PurchaseInfo purchase)
    {
        // Called by ShopBuyItemManager after the server has accepted the purchase; the callbacks
        // only log.
        purchaseListener.ConsumeProduct(purchase.productID, (arg) =>
        {
            Lg.d("消費成功!!! " + arg.productID);
        }, error =>
        {
            Lg.d("error" + error);
        });
    }

    /// <summary>
    /// Each iteration replaces the listener's stored consume callbacks. Every pair here only logs,
    /// so no result is lost.
    /// </summary>
    public void ConsumeAllPurchasedProducts(List<PurchaseInfo> info)
    {
        foreach (var item in info)
        {
            purchaseListener.ConsumeProduct(item.productID, (arg) =>
            {
                Lg.d("消費アイテムの消費成功 " + arg.productID);
            }, error =>
            {
                Lg.d("error" + error);
            });
        }
    }

    private void OnPressedConsumeButton(string productID)
    {
        Lg.d("消費アイテムの消費処理開始");
        purchaseListener.ConsumeProduct(productID, (arg) =>
        {
            Lg.d("消費アイテムの消費成功 " + arg.productID);
        }, error =>
        {
            Lg.d("error" + error);
        });
    }

    public void PurchaseListenerDispose()
    {
        // Guards against a call made before SetProductKey has created a listener.
        if (this.purchaseListener != null)
        {
            this.purchaseListener.Dispose();
        }
    }
}
