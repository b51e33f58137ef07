using UnityEngine;

/// <summary>
/// The panels of the crystal shop that ShopBuyItemManager steps through; each To... method shows
/// its panel and hides the other three.
/// </summary>
public class ShopBuyItemlPanelManager : MonoBehaviour
{
    [SerializeField]
    protected GameObject _ageSelectPanel;        // 年齢選択
    [SerializeField]
    protected GameObject _minorCheckPanel;       // 未成年確認
    [SerializeField]
    protected GameObject _purchaseCompletePanel; // 購入完了
    [SerializeField]
    protected GameObject _purchaseLimitPanel;    // 購入上限

    public void ToAgeSelect()
    {
        this.show(_ageSelectPanel);
    }

    public void ToMinorCheck()
    {
        this.show(_minorCheckPanel);
    }

    public void ToPurchaseComplete()
    {
        this.show(_purchaseCompletePanel);
    }

    public void ToPurchaseLimit()
    {
        this.show(_purchaseLimitPanel);
    }

    private void show(GameObject panel)
    {
        _ageSelectPanel.SetActive(panel == _ageSelectPanel);
        _minorCheckPanel.SetActive(panel == _minorCheckPanel);
        _purchaseCompletePanel.SetActive(panel == _purchaseCompletePanel);
        _purchaseLimitPanel.SetActive(panel == _purchaseLimitPanel);
    }
}
