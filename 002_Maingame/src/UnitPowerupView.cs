/*
 * Drives the power-up confirmation screen. Awake disables the apply button when no materials are
 * selected or the cost exceeds the player's money. CheckComposition lets PowerupCautionDialog
 * intercept first; otherwise DoPowerupComposition sends the base and material UUIDs from Cache to
 * APIManager.PowerupComp behind a loading indicator and, outside the tutorial, a touch guard.
 * serverResponce handles retry, NG and other failures. On success it stores the result, updates
 * money, reloads user units, and pushes the animation scene in the tutorial or normal menu flow.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UnitPowerupView : MonoBehaviour
{
    [SerializeField]
    protected UIButton applyButton;
    [SerializeField]
    protected UILabel applyButtonLabel;
    [SerializeField]
    protected GameObject materialFrame;
    [SerializeField]
    protected PowerupCautionDialog powerupCautionDialog;
    [SerializeField]
    protected bool tutorialRoute;
    [SerializeField]
    protected GameObject ObjTouchGuard;
	private bool isProcessing = false;
    
    /// <summary>
    /// Cost is base level × 100 × material count; for example, level 12 with 3 materials costs
    /// 3600. If no base unit is in Cache, the cost is 0.
    /// </summary>
    int GetMergeCost(List<Dictionary<string, object>> selectedUnitList)
    {
        int mergeCost = 0;
        Dictionary<string, object> baseData = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_POWERUP_BASE) as Dictionary<string, object>;
        if (baseData != null) {
            mergeCost = Convert.ToInt32(baseData["level"]) * 100 * selectedUnitList.Count;
        }

        return mergeCost;
    }

    void Awake()
    {
        // 合成条件を満たしてない場合には、合成ボタンを押下できなくする
        List<Dictionary<string, object>> selectedUnitList = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_SELECTED_LIST) as List<Dictionary<string, object>>;
        // This check runs once, in Awake, against the money known at that moment.
        if ((selectedUnitList == null || selectedUnitList.Count == 0) || (GetMergeCost(selectedUnitList) > UserInfoManager.Instance.UserMoney)) {
            applyButton.isEnabled = false;
            applyButtonLabel.color = Color.gray;
        }
    }

    private void serverResponce(APIResult result) {
        // The touch guard is raised only outside the tutorial, so only that route lowers it on
        // failure.
        if (result.apiStatus != APIResult.STATUS.OK && !tutorialRoute) {
            this.ObjTouchGuard.SetActive(false);
        }
        if (result.apiStatus == APIResult.STATUS.RETRY) {
            // Retry clears isProcessing before calling DoPowerupComposition again, because that
            // method's guard would otherwise return at once. Cancel only clears the flag.
            APIManager.Instance.OpenRetryDialog(() => {
                isProcessing = false;
                DoPowerupComposition();
            }, () => {
                isProcessing = false;
            });
            
            hideLoadingIndicator();
            return;
        }
        
        if (result.apiStatus == APIResult.STATUS.NG) {
            APIManager.Instance.OpenNGDialog(result.apiMessage, () => {});
            isProcessing = false;
            hideLoadingIndicator();
            return;
        }
        
        if (result.apiStatus != APIResult.STATUS.OK) {
            isProcessing = false;
            hideLoadingIndicator();
            return;
        }
        
        // The result holds comp_result, which UnitPowerupAnim reads from this cache key, and the
        // new money total.
        Dictionary<string, object> powerupResult = (Dictionary<string, object>)result.data["result"];
        Cache.getInstance().set(Defs.CACHE_KEY.UNIT_POWERUP_RESULT, powerupResult);
        
        UserInfoManager.Instance.UserMoney = Convert.ToInt32(powerupResult["money"]);
        UserInfoManager.Instance.NotifyAllListener();

        UnitDataManager.Instance.refreshUserUnit();
        StartCoroutine(UnitDataManager.Instance.WaitForReady(() => {
            var baseData = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_POWERUP_BASE) as Dictionary<string, object>;

            // The pre-merge base data is kept under UNIT_POWERUP_SHOW_BASE. UNIT_POWERUP_BASE is
            // then replaced by the refreshed unit with the same u_unit_id.
            Cache.getInstance().set(Defs.CACHE_KEY.UNIT_POWERUP_SHOW_BASE, baseData);
            baseData = UnitDataManager.Instance.GetUnitByUUID(Convert.ToString(baseData["u_unit_id"]));
            Cache.getInstance().set(Defs.CACHE_KEY.UNIT_POWERUP_BASE, baseData);
            hideLoadingIndicator();
            if (tutorialRoute) {
                TutoMenuMain.Instance.ResumeScene(TutoMenuMain.Scenes.TutoStage2);
                TutoMenuMain.Instance.pushScene(TutoMenuMain.Scenes.TutoUnitPowerupAnim);
            }
            else {
                MenuMain.Instance.pushScene(MenuMain.Scenes.UnitPowerupAnim);
            }
        }));
    }
    
    /// <summary>
    /// Only the normal route raises the touch guard, so only that branch lowers it here.
    /// </summary>
    private void hideLoadingIndicator() {
        if (tutorialRoute) {TutoMenuMain.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY);}
        else {
            MenuMain.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY);
            this.ObjTouchGuard.SetActive(false);
        }
    }

    public void CheckComposition() {
        // A true result means a caution dialog was shown instead, and no request is sent from
        // here.
        if (powerupCautionDialog.CheckAndShowDialog()) {
            return;
        }
        
        DoPowerupComposition();
    }
    
    public void DoPowerupComposition() {
        // Guards against a double tap sending two merge requests; it is cleared when a request
        // fails or the retry is chosen or cancelled.
        if (isProcessing) return;
        isProcessing = true;
        
        if (tutorialRoute) TutoMenuMain.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY);
        else MenuMain.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY);
        
        var baseUnit = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_POWERUP_BASE) as Dictionary<string, object>;
        var selectedList = Cache.getInstance().get(Defs.CACHE_KEY.UNIT_SELECTED_LIST) as List<Dictionary<string, object>>;
        
        // Both Cache entries must be present here. The server receives u_unit_id UUIDs, not master
        // unit ids.
        string[] selectedUnitUUIDList = new string[selectedList.Count];
        string baseUnitUUID = Convert.ToString(baseUnit["u_unit_id"]);
        for (int i = 0; i < selectedList.Count; ++i) {
            selectedUnitUUIDList[i] = Convert.ToString(selectedList[i]["u_unit_id"]);
        }
        if (!tutorialRoute) this.ObjTouchGuard.SetActive(true);
        StartCoroutine(APIManager.Instance.PowerupComp(baseUnitUUID, selectedUnitUUIDList, (result) =>serverResponce(result)));
    }
}
