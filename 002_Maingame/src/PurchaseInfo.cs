/*
 * Flattens a store purchase into string fields. ShopBuyItemManager serializes these fields for
 * server registration, and PurchaseManager uses productID to consume the item. purchaseState and
 * purchaseTime are stored as their ToString text.
 */
using System.Security.Cryptography;

public class PurchaseInfo
{
    public string productID;
    public string orderID;
    public string packageName;
    public string purchaseState;
    public string purchaseTime;
    public string purchaseToken;
    public string developerPayload;
    public string transaction;
    public GooglePurchase googlePurchase;

    public PurchaseInfo(GooglePurchase purchase)
    {
        googlePurchase = purchase;

        productID = purchase.productId;
        orderID = purchase.orderId;
        packageName = purchase.packageName;
        purchaseState = purchase.purchaseState.ToString();
        purchaseTime = purchase.purchaseTime.ToString();
        purchaseToken = purchase.purchaseToken;
        developerPayload = purchase.developerPayload;
    }

    /// <summary>
    /// Leaves every field null; the other constructor fills all fields except transaction.
    /// </summary>
    public PurchaseInfo()
    {
    }
}
