/*
 * Copies one store SKU's ID, title, price and description into plain fields and keeps the source
 * object in googleSkuInfo. The price stays the store's display string.
 */
using System.Security.Cryptography;

public class ProductInfo
{
    public string productID;
    public string title;
    public string price;
    public string description;
    public GoogleSkuInfo googleSkuInfo;

    public ProductInfo(GoogleSkuInfo info)
    {
        googleSkuInfo = info;
        productID = info.productId;
        title = info.title;
        price = info.price;
        description = info.description;
    }
}
