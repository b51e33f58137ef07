/*
 * Holds the store product ID and an inspector-set item count for one shop entry. BuyItem hands the
 * ID to the PurchaseManager singleton, so code must assign ProductID before it is called.
 */
using UnityEngine;

public class ItemData : MonoBehaviour
{
    private string productID;

    [SerializeField]
    private int itemNum;

    public int ItemNum
    {
        get
        {
            return this.itemNum;
        }

        set
        {
            this.itemNum = value;
        }
    }

    public string ProductID
    {
        get
        {
            return this.productID;
        }

        set
        {
            this.productID = value;
        }
    }

    public void BuyItem()
    {
        SingletonMonoBehaviour<PurchaseManager>.Instance.OnPressedPurchaseButton(this.ProductID);
    }
}
