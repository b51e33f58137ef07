/*
 * Sets the shop title label's fixed text at Start.
 */
using UnityEngine;

public class ShopBuyItemTitleView : MonoBehaviour
{
    [SerializeField]
    protected UILabel _titleView;

    // Use this for initialization
    void Start()
    {
        _titleView.text = "星水晶ショップ";
    }
}
