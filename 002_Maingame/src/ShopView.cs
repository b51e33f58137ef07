/*
 * Sets the fixed captions of the shop menu's three labels at Start: item shop, stamina recovery
 * and unit box expansion.
 */
using UnityEngine;

public class ShopView : MonoBehaviour
{
    [SerializeField]
    protected UILabel _buyItem;
    [SerializeField]
    protected UILabel _sutamina;
    [SerializeField]
    protected UILabel _unitBox;
    // Use this for initialization
    void Start()
    {
        _buyItem.text = "星水晶ショップ";
        _sutamina.text = "スタミナ回復";
        _unitBox.text = "ユニットBOX拡張";
    }
}
