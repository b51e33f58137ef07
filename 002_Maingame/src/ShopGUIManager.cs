using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The product list of the crystal shop: one ItemData button per product of the server's
/// product_list, titled with the store's name and price, and the crystals held.
/// </summary>
public class ShopGUIManager : SingletonMonoBehaviour<ShopGUIManager>
{
    [SerializeField]
    protected UILabel _buyNum;          // 所持数
    [SerializeField]
    protected UIGrid _itemGrid;         // 商品ボタンの並び
    [SerializeField]
    protected GameObject _itemPrefab;   // ItemData付きの商品ボタン

    private List<ItemData> items = new List<ItemData>();

    public int BuyNum
    {
        set
        {
            _buyNum.text = "現在の所持数：" + value + "個";
        }
    }

    private void Start()
    {
        this.BuyNum = SingletonMonoBehaviour<UserInfoManager>.Instance.UserWallet;
    }

    /// <summary>
    /// Replaces the buttons with one per key of product_list (the store's product IDs), in the
    /// server's order.
    /// </summary>
    public void CreateItemBtn(APIResult itemProduct)
    {
        foreach (ItemData item in this.items)
        {
            Destroy(item.gameObject);
        }
        this.items.Clear();

        var productList = (Dictionary<string, object>)itemProduct.data["product_list"];
        foreach (string productID in productList.Keys)
        {
            ItemData item = NGUITools.AddChild(_itemGrid.gameObject, _itemPrefab).GetComponent<ItemData>();
            item.ProductID = productID;
            this.items.Add(item);
        }
        _itemGrid.Reposition();
    }

    /// <summary>
    /// Titles each button with the store's title and price for its product.
    /// </summary>
    public void SetItemTitle(List<ProductInfo> info)
    {
        foreach (ItemData item in this.items)
        {
            ProductInfo product = info.Find((ProductInfo p) => p.productID == item.ProductID);
            // A product that the store does not list keeps its untitled button.
            if (product != null)
            {
                item.gameObject.GetComponentInChildren<UILabel>().text = product.title + "\n" + product.price;
            }
        }
    }
}
