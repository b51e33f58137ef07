/*
 * Lists the selected materials on the power-up screen and shows the gold the composition costs and
 * the experience it grants. Start reads the base unit and the selected list from Cache, fills the
 * material buttons in order and marks the first empty slot with a plus.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class MaterialFrame : MonoBehaviour
{

    [SerializeField]
    protected List<MaterialButton> materialList;

    [SerializeField]
    protected UILabel consumeGold;

    [SerializeField]
    protected UILabel gainExp;

    private void Start()
    {
        Dictionary<string, object> unit = (Dictionary<string, object>)(Cache.getInstance().get(Defs.CACHE_KEY.UNIT_POWERUP_BASE) ?? new Dictionary<string, object>());

        object obj;
        int element = Convert.ToInt32(unit.TryGetValue("element_id", out obj) ? obj : "0");
        int level = Convert.ToInt32(unit.TryGetValue("level", out obj) ? obj : "1");

        List<Dictionary<string, object>> selectedMaterialList = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_SELECTED_LIST) as List<Dictionary<string, object>>;

        int addExp = 0;
        int cost_gold = 0;
        // The cost is level × 100 per material, so a level 10 unit with 3 materials costs 3000.
        // Without a selection, both values stay 0.
        if (selectedMaterialList != null)
        {
            // 強化費用計算
            cost_gold = level * 100 * selectedMaterialList.Count;

            // 強化合成後のレベル計算

            for (int i = 0; i < materialList.Count; i++)
            {

                // Materials beyond the number of buttons are neither shown nor counted toward the
                // experience, although the cost counts them. Only the first empty slot gets the
                // plus, because the loop stops there.
                if (i < selectedMaterialList.Count)
                {
                    Dictionary<string, object> wkDic = selectedMaterialList[i];
                    int materialElement = Convert.ToInt32(wkDic["element_id"]);
                    int compExp = Convert.ToInt32(wkDic["comp_exp"]);
                    float exp_mult = (materialElement == element ? 1.5f : 1);
                    int enforceLv = Convert.ToInt32(wkDic["level"]);
                    addExp += (int)(compExp * enforceLv * exp_mult);
                    materialList[i].isShowPlus = false;
                    materialList[i].UnitData = selectedMaterialList[i];
                }
                else
                {
                    materialList[i].isShowPlus = true;
                    break;
                }
            }
        }

        // Red when the cost is not below the player's money, yellow when it is affordable and
        // above zero, and untagged when it is zero and affordable.
        consumeGold.text = (cost_gold < SingletonMonoBehaviour<UserInfoManager>.Instance.UserMoney
            ? (cost_gold > 0 ? "[FFFF00]" : string.Empty)
            : "[FF0000]") + cost_gold.ToString();

        gainExp.text = addExp.ToString();
    }
}
