/*
 * Coordinates the shop's server calls around billing. Init fetches the item products for the age
 * type stored by SetPushAgeType and passes them to PurchaseManager, whose callbacks come back here
 * to build buttons and register purchases. A purchase is sent to the server as an encrypted JSON
 * string. Once the server accepts it, the item is consumed, the wallet and LTV figures are updated
 * and the user data is resynced. Pending purchases found after init are queued in tmpPurchaseInfo
 * and registered one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopBuyItemManager : SingletonMonoBehaviour<ShopBuyItemManager>
{
    private APIResult apiResult;
    private APIResult itemProduct;

    [SerializeField]
    protected ShopBuyItemlPanelManager _shopBuyItemlPanelManager;

    /// <summary>
    /// 年齢確認して設定した値、ボタンを押した時に格納
    /// </summary>
    private int pushAgeType;

    public void Start()
    {
        Advertise.Instance.InitLtv();
    }

    public void Init()
    {
        this.CallSetItemProduct();
    }

    public void SetPushAgeType(int ageType)
    {
        this.pushAgeType = ageType;
    }

    public void CallSetItemProduct()
    {
        base.StartCoroutine(this.SetItemProduct());
    }
    
    private IEnumerator SetItemProduct()
    {
        // SetPushAgeType must run first; otherwise the default value 0 is sent.
        string AgeTypeStr = this.pushAgeType.ToString();

        yield return base.StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetItemProduct(
            AgeTypeStr, 
            (APIResult data) =>
            {
                this.itemProduct = data;
            }
        ));

        // A status other than OK or NG leaves the shop unchanged.
        if(this.itemProduct.apiStatus == APIResult.STATUS.OK)
        {
            SingletonMonoBehaviour<PurchaseManager>.Instance.SetProductKey(this.itemProduct);
        }
        else if (this.itemProduct.apiStatus == APIResult.STATUS.NG)
        {
            // 共通ダイアログ
            // エラー文を作成する。
            string error_text = this.itemProduct.apiMessage;
            // An empty server message is replaced by a generic failure text.
            if (error_text.Length == 0)
            {
                error_text = "データ取得に失敗しました。";
            }

            SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(550, 250);
            SingletonMonoBehaviour<CommonDialog>.Instance.Title = string.Empty;
            SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = error_text;
            SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton(0u, "はい", this.GotoShop);
            SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
        }
    }

    /**
     *  ショップ画面へ遷移
     */
    public void GotoShop()
    {
        SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.Shop);
    }

    public void CallCreateItemBtn()
    {
        SingletonMonoBehaviour<ShopGUIManager>.Instance.CreateItemBtn(this.itemProduct);
    }

    public void CallCheckPurchase()
    {
        base.StartCoroutine(this.SetCheckPurchase());
    }

    private IEnumerator SetCheckPurchase()
    {
        APIResult result = null;

        yield return base.StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.CheckPurchase(
            (APIResult data) => 
            {
                result = data; 
            }));

        // An is_purchase value of 0 leads to the purchase limit panel. Any other value, for
        // example 1, continues to the minor check.
        int purchaseResult = Convert.ToInt32(result.data["is_purchase"]);
        int MAX_PURCHASE = 0;

        if (purchaseResult != MAX_PURCHASE)
        {
            _shopBuyItemlPanelManager.ToMinorCheck();
        }
        else
        {
            _shopBuyItemlPanelManager.ToPurchaseLimit();
        }
    }

    public void CallSetRegistrationPurchase(PurchaseInfo purchase)
    {
        //まず値をかき込み
        string regInfo = string.Empty;
        // Builds a fixed JSON shape from the purchase fields; transaction is not included.
        regInfo = "{\"PurchaseInfo\":{\"developerPayload\":\"" + purchase.developerPayload + "\",\"orderID\":\"" + purchase.orderID + "\",\"packageName\":\"" + purchase.packageName + "\",\"productID\":\"" + purchase.productID + "\",\"purchaseState\":\"" + purchase.purchaseState + "\",\"purchaseTime\":\"" + purchase.purchaseTime + "\",\"purchaseToken\":\"" + purchase.purchaseToken + "\"}}";

        // 暗号化の前準備
        // まず時刻をくっつける
        System.DateTime now = System.DateTime.UtcNow;
        string AddUtc = now.ToString("HHmm");
        // The current UTC hour and minute are prefixed before encryption; for example, 09:07 UTC
        // gives "0907{...".
        regInfo = AddUtc + regInfo;
        // AESで暗号化
        string StoreInfoCrypt = CryptAES.getEncryptStringKey(regInfo, Defs.API_STORE_KEY);
        string tmpStoreInfo = string.Empty;
        // The encrypted text becomes the purchase parameter passed to RegistrationPurchase.
        tmpStoreInfo = "&purchase=" + StoreInfoCrypt;

        base.StartCoroutine(this.SetRegistrationPurchase(tmpStoreInfo, purchase));
    }

    private IEnumerator SetRegistrationPurchase(string param, PurchaseInfo purchase)
    {
        yield return base.StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.RegistrationPurchase(
                param, 
                (APIResult data) =>
                {
                    this.apiResult = data;
                }
            ));

        // Consumption happens only after the server accepts the registration, so the store item is
        // not used up before the server records it.
        if (this.apiResult.apiStatus == APIResult.STATUS.OK)
        {
            SingletonMonoBehaviour<PurchaseManager>.Instance.ConsumePurchasedProduct(purchase);
        }

        // Advances the pending queue by removing the head that was just handled and starting the
        // next one. For [A, B], A finishes, the list becomes [B] and B is registered. After B, the
        // list is empty and RetryConnect stops.
        if (this.tmpPurchaseInfo != null && this.tmpPurchaseInfo.Count != 0)
        {
            this.tmpPurchaseInfo.RemoveAt(0);
            this.RetryConnect(this.tmpPurchaseInfo);
        }

        // API決済の結果を取得してLTVに渡す
        Dictionary<string, object> payment_charge_result = (Dictionary<string, object>)this.apiResult.data["result"];
        // The server's result carries the charged amount. Only amounts that have an entry in
        // Defs.AMOUNT_CVPOINT_ID are reported to the LTV tracker.
        int amount = Convert.ToInt32(payment_charge_result["amount"]);

        int _cvPointId;

        if (Defs.AMOUNT_CVPOINT_ID.TryGetValue(amount, out _cvPointId))
        { 
            Advertise.Instance.SendLtvWithPrice(_cvPointId, amount);
        }
        
        // アイテムの保持数を反映
        Dictionary<string, object> apiResultData = (Dictionary<string, object>)this.apiResult.data["result"];
        // The wallet value from the same result replaces the shop's displayed count.
        int buyNumTemp = Convert.ToInt32(apiResultData["wallet"]);
        SingletonMonoBehaviour<ShopGUIManager>.Instance.BuyNum = buyNumTemp;

        // マスターデータ同期
        SingletonMonoBehaviour<UserInfoManager>.Instance.SyncServer();
        // The completion panel is shown only after the user data sync reports ready.
        yield return base.StartCoroutine(SingletonMonoBehaviour<UserInfoManager>.Instance.WaitForReady(() => { }));

        _shopBuyItemlPanelManager.ToPurchaseComplete();
    }

    /// <summary>
    /// プロダクトID通信用ベクトル
    /// </summary>
    private List<PurchaseInfo> tmpPurchaseInfo = new List<PurchaseInfo>();

    /// <summary>
    /// プロダクトIDの確認を行い、一件ずつ通信処理
    /// </summary>
    /// <param name="info">未処理の購入情報</param>
    public void RetryConnect(List<PurchaseInfo> info)
    {
        if (info == null || info.Count == 0)
        {
            // 未消費項目が無い場合保持項目は空、処理終了
            return;
        }
        else
        {
            // 保持
            this.tmpPurchaseInfo = info;
            // The list is kept by reference, so the queue removals in SetRegistrationPurchase also
            // change the caller's list.
            this.CallSetRegistrationPurchase(info[0]);
        }
    }

    public void ErrorPanelCtr()
    {
        _shopBuyItemlPanelManager.ToAgeSelect();
    }
}
