/*
 * Fills the two age-selection labels at Start with fixed notices that purchase limits depend on
 * age.
 */
using UnityEngine;

public class ShopBuyItemView : MonoBehaviour
{
    [SerializeField]
    protected UILabel _ageSelectPanel_01;
    [SerializeField]
    protected UILabel _ageSelectPanel_02;

    // Use this for initialization
    void Start()
    {
        _ageSelectPanel_01.text = "年齢により星水晶を買える金額が決まっています";
        _ageSelectPanel_02.text = "必ず正しい年齢をご選択ください";
    }
}
