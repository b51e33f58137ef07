/*
 * Animates an NGUI fill sprite through a series of stages, such as a bar that passes several
 * levels in one gain. GaugeAnim stores the before and after values and the ascending stage bounds,
 * then AnimStart tweens the first stage with iTween; each tween's completion calls
 * CompleteHandler, which notifies the target object by SendMessage, plays sounds and starts the
 * next stage's tween until the after value or the last bound is reached. SkipAnim stops the tweens
 * and jumps to the end state. The routine index, remaining-stage count and skip flag are shared by
 * all these calls.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GaugeControll : MonoBehaviour {
    [SerializeField]
    protected GameObject _ObjSendTarget;
    [SerializeField]
    protected float _StartDelay = 1f;
    [SerializeField]
    protected float _MaxDelay = 3f;
    [SerializeField]
    protected string _StartMethod;
    [SerializeField]
    protected string _MaxMethod;
    [SerializeField]
    protected string _CompMethod;
    [SerializeField]
    protected float _GaugeSpd = 0.7f;
    [SerializeField]
    protected DefsSound.SE _CompSE = DefsSound.SE.None;
    [SerializeField]
    protected DefsSound.SE _GaugeSE = DefsSound.SE.None;
    [SerializeField]
    protected float _SEInterval = 5;

    private UISprite _Gauge;
    
    private float _BeforeNum; // 処理前の値
    private float _AfterNum;  // 処理後の値
    /// <summary>
    /// Stage bounds in ascending order; entries i-1 and i bracket stage i, so n bounds describe n-1
    /// stages.
    /// </summary>
    private List<float> _MaxNumList;
    /// <summary>
    /// Index in _MaxNumList of the upper bound of the stage now animating; GaugeAnim sets it to 1.
    /// </summary>
    private int _CurrentRoutine;
    private float _SoundCount;
    /// <summary>
    /// Stage bounds still expected to be crossed; CompleteHandler counts it down and SkipAnim
    /// checks it before sending _MaxMethod.
    /// </summary>
    private float _leftMaxNum;
    private bool _skipFlg;
    private bool _isLimit;

    private void Awake() {
        this._Gauge = gameObject.GetComponent<UISprite>();
    }

    // before,afterにはその時点での値、MaxNumListには各段階の上限値

    public void GaugeAnim(float BeforeNum, float AfterNum, List<float> MaxNumList, bool isLimit)
    {
        _isLimit = isLimit;
        _skipFlg = false;

        _CurrentRoutine = 1;

        _BeforeNum = BeforeNum;
        _AfterNum = AfterNum;
        _MaxNumList = MaxNumList;

        // AnimStart runs up to its start delay before the lines below set _leftMaxNum, so the
        // count is ready before any tween completes.
        StartCoroutine(AnimStart());
        
        // Example: bounds {0,100,250,450} give 2, and a rise ending exactly on 450 makes it 3;
        // lists shorter than two are clamped to 0 below.
        _leftMaxNum = MaxNumList.Count - 2;
        if (_AfterNum > _BeforeNum && _AfterNum == _MaxNumList[_MaxNumList.Count - 1])
        {
            _leftMaxNum += 1;
        }
        
        if ( _leftMaxNum < 0)
        {
            _leftMaxNum = 0;
        }
    }

    private IEnumerator AnimStart() {
        var startPer = 0f;
        var afterPer = 0f;
        
        float gaugeSpd = _GaugeSpd;
        
        //既に最終上限値に達している場合
        if( _BeforeNum >= _MaxNumList[_MaxNumList.Count-1]){
            Amount = 1;
            if(_ObjSendTarget != null && _CompMethod.Length > 0)
                _ObjSendTarget.SendMessage(_CompMethod);
        } else {
            // レベルアップしてるかどうか?
            float tmpMathMax = _MaxNumList[1] - _MaxNumList[0];
            float tmpMathNow = _AfterNum - _MaxNumList[0];
            afterPer = tmpMathNow / tmpMathMax;
            // 100%を上回ってたら100%で抑える
            if(afterPer > 1){
                afterPer = 1;
            }
    
            tmpMathNow = _BeforeNum - _MaxNumList[0];
            startPer = tmpMathNow / tmpMathMax;
            Amount = startPer;
    
            yield return new WaitForSeconds(_StartDelay);
    
            // iTween calls UpdateAmount on every step and CompleteHandler at the end, both by name
            // on this GameObject, so those names must not change.
            iTween.ValueTo(gameObject, iTween.Hash("from", startPer, "to", afterPer, "time", gaugeSpd, "onupdate", "UpdateAmount", "oncomplete", "CompleteHandler"));
    
            if(_ObjSendTarget != null && _StartMethod.Length > 0)
                _ObjSendTarget.SendMessage(_StartMethod);
        }
    }

    private IEnumerator CompleteHandler(){
        bool limit = false;
        if (!_skipFlg) {
            // Reaching the current stage's upper bound counts as a stage crossing; falling short
            // of it skips straight to preparing the next step.
            if (_AfterNum >= _MaxNumList [_CurrentRoutine]) {
                //n段階目の上限に到達した
                if (_leftMaxNum > 0) {
                    _leftMaxNum -= 1;
                }
                if (_ObjSendTarget != null && _MaxMethod.Length > 0) {
                    _ObjSendTarget.SendMessage (_MaxMethod);
                }

                PlaySE (_CompSE);

                // With _isLimit set, reaching the last bound ends the animation full, without the
                // _MaxDelay pause or any further stage.
                if (_isLimit && _MaxNumList [_CurrentRoutine] >= _MaxNumList [_MaxNumList.Count - 1]) {
                    Amount = 1;
                    if (_ObjSendTarget != null && _CompMethod.Length > 0) {
                        _ObjSendTarget.SendMessage (_CompMethod);
                    }
                    limit = true;
                } else {
                    yield return new WaitForSeconds (_MaxDelay);
                }
            }
    
            if (!limit && !_skipFlg) {
                float gaugeSpd = _GaugeSpd;
                _CurrentRoutine++;
    
                // A full gauge is emptied for the next stage, and _SoundCount is primed so the
                // next UpdateAmount plays the gauge sound at once.
                if (Amount >= 1) {
                    _SoundCount = _SEInterval;
                    Amount = 0;
                }
                if (_CurrentRoutine >= _MaxNumList.Count) {
                    //上限に達した
                    if (_ObjSendTarget != null && _CompMethod.Length > 0) {
                        _ObjSendTarget.SendMessage (_CompMethod);
                    }
                } else {
                    // The tween below starts from 0, so its first update replaces this ratio.
                    Amount = _MaxNumList [_CurrentRoutine - 1] / _MaxNumList [_CurrentRoutine];
                    var startPer = 0f;
                    var afterPer = 0f;
    
                    if (_AfterNum >= _MaxNumList [_CurrentRoutine]) {
                        afterPer = 1;
                    } else {
                        // Example: bounds 100 and 250 with after 190 give (190-100)/(250-100) =
                        // 0.6.
                        float tmpMathMax = _MaxNumList [_CurrentRoutine] - _MaxNumList [_CurrentRoutine - 1];
                        float tmpMathNow = _AfterNum - _MaxNumList [_CurrentRoutine - 1];
                        afterPer = tmpMathNow / tmpMathMax;
                    }
    
                    //100%を上回ってたら100%で抑える
                    if (afterPer > 1) {
                        afterPer = 1;
                    }
                    
                    iTween.ValueTo (gameObject, iTween.Hash ("from", startPer, "to", afterPer, "time", gaugeSpd, "onupdate", "UpdateAmount", "oncomplete", "CompleteHandler"));
    
                    if (_ObjSendTarget != null && _StartMethod.Length > 0) {
                        _ObjSendTarget.SendMessage (_StartMethod);
                    }
                }
            }
        }
    }

    public void SkipAnim ()
    {
        // Later calls are ignored, and the flag also makes UpdateAmount and a pending
        // CompleteHandler do nothing.
        if (_skipFlg) return;
        _skipFlg = true;
        iTween.Stop(gameObject);
        var perParam = 0f;
        var segmentSpan = 0f;
        var afterNum = 0f;
        
        // The jump shows progress within the last stage only; bounds ending 250, 450 with after
        // 350 give 0.5.
        segmentSpan = _MaxNumList[_MaxNumList.Count - 1] - _MaxNumList[_MaxNumList.Count - 2];
        afterNum = _AfterNum - _MaxNumList[_MaxNumList.Count - 2];

        perParam = afterNum / segmentSpan;
        //100%を上回ってたら100%で抑える
        if (perParam > 1)
        {
            perParam = 1;
        }
        
        Amount = perParam;
        
        // With isLimit set, this sends _MaxMethod whenever _ObjSendTarget is assigned.
        if (_isLimit || (_ObjSendTarget != null && _MaxMethod.Length > 0 && _leftMaxNum > 0))
        {
            if (_ObjSendTarget != null)
                _ObjSendTarget.SendMessage(_MaxMethod);
            PlaySE(_CompSE);
        }
        //EXP加算完了
        if (_ObjSendTarget != null && _CompMethod.Length > 0)
        {
            _ObjSendTarget.SendMessage(_CompMethod);
        }
    }

    private void UpdateAmount(float value) {
        // Tween steps that arrive after a skip are ignored so they cannot overwrite the skipped
        // value.
        if (_skipFlg) return;
        //程よい数で音をならす
        _SoundCount++;
        // With an interval of 5, the gauge sound plays on every fifth update.
        if(_SoundCount >= _SEInterval)
        {
            PlaySE(_GaugeSE);
            _SoundCount = 0;
        }
        
        Amount = value;
    }

    private void PlaySE(DefsSound.SE se)
    {
        if (SingletonMonoBehaviour<AudioManager>.Instance != null && se != DefsSound.SE.None)
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(se);
    }
    
    /// <summary>
    /// Maps straight to the sprite's fillAmount, 0 for empty through 1 for full.
    /// </summary>
    private float Amount {
        set { _Gauge.fillAmount = value; }
        get { return _Gauge.fillAmount; }
    }
}
