/*
 * Lets the player redeem a serial code for a present. On start it loads the player's own user
 * info, retrying through the API manager's dialog. It also takes the campaign key from the menu's
 * pending message. Pressing OK sends the player's mid, the campaign key and the typed code. A
 * rejection clears the input and shows a warning, while success hides the input and search button
 * and reveals the end button. The end button returns to the previous menu screen through the
 * menu's history.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventDetailSerialFrame : MonoBehaviour
{
  public enum SceneState
  {
    START,
    NOTFOUND,
    PRESENTGET,
    CONFIRM,
    END,
  }

  /// <summary>
  /// Empty unless the menu passed a message when this screen opened; sent as-is with every serial
  /// request.
  /// </summary>
  private string _campaignKey = string.Empty;
  private string _SerialId = string.Empty;
  /// <summary>
  /// Maximum serial length kept by SetInputId; longer input is cut back to this many characters.
  /// </summary>
  private int _stringLimit = 30;
  private new UIWidget widget;
  public GameObject InputSerialObject;
  public GameObject SearchButtonObject;
  public GameObject EndButtonObject;
  public GameObject InfoTextObject;
  public GameObject InfoText2Object;
  public GameObject WarnTextObject;
  /// <summary>
  /// Set while a send or exit is in progress so repeated presses are ignored; SendId and the
  /// CONFIRM state clear it, the END path does not.
  /// </summary>
  private bool _exclusiveFlg = false;

  /// <summary>
  /// Stays null until the user info request succeeds, and pushOk refuses to send before then
  /// because SendId reads "mid" from it.
  /// </summary>
  private Dictionary<string, object> _myUserInfo;

  void Awake()
  {
    this.widget = this.GetComponent<UIWidget>();
  }

  /// <summary>
  /// Pins the top and bottom edges to the same point of target, offsetting the bottom by minus the
  /// current height, so the widget keeps its height and hangs from that point; a null target leaves
  /// the anchors untouched.
  /// </summary>
  public void SetAnchor( Transform target )
  {
    if ( target == null )
    {
      return;
    }
    this.widget.topAnchor.target = target;
    this.widget.topAnchor.relative = 0.0f;
    this.widget.topAnchor.absolute = 0;

    this.widget.bottomAnchor.target = target;
    this.widget.bottomAnchor.relative = 0.0f;
    this.widget.bottomAnchor.absolute = -(this.widget.height);
  }

  /// <summary>
  /// Copies the field's value into _SerialId and, if it is too long, trims it and writes the
  /// trimmed value back so the field shows what will be sent; a 35-character entry becomes its
  /// first 30 characters.
  /// </summary>
  public void SetInputId()
    {
        _SerialId = InputSerialObject.GetComponent<UIInput>().value;
        if (_SerialId.Length > _stringLimit)
        {
            _SerialId = _SerialId.Substring(0, _stringLimit);
            InputSerialObject.GetComponent<UIInput>().value = _SerialId;
        }
    }

    private void Start()
    {
      // The end button stays hidden until a present has been received.
      EndButtonObject.SetActive(false);
      initRoutine();
    }

    private void initRoutine()
    {
      StartCoroutine(GetUserInfoRoutine());
    }

    IEnumerator GetUserInfoRoutine()
    {
      yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetMyUserInfo(LoadData));
    }

    private void LoadData(APIResult data)
    {
      switch (data.apiStatus)
      {
        // Retry reruns the whole user-info load; declining does nothing and leaves _myUserInfo
        // null, so OK presses stay ignored.
        case APIResult.STATUS.RETRY:
          SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog(
            () =>
            {
              initRoutine();
            },
            () =>
            {
            });
          return;

        case APIResult.STATUS.NG:
          SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog(data.apiMessage, () =>
          {
          });
          return;

        case APIResult.STATUS.OK:
          _myUserInfo = (Dictionary<string, object>)data.data["user_info"];
          break;

        default:
          return;
      }

      var getData = SingletonMonoBehaviour<MenuMain>.Instance.GetMessages();
      if (getData != null)
      {
        // The message object's ToString text becomes the campaign key.
        _campaignKey = getData.ToString();
      }
      changeState(SceneState.START);
    }

  public void pushOk()
    {
        if (_exclusiveFlg || _myUserInfo == null)
        {
            return;
        }

    StartCoroutine(SendId());
    }

    public void pushEnd()
    {
        if (_exclusiveFlg)
        {
            return;
        }
        // Left set because END leaves the screen; no later path clears it.
        _exclusiveFlg = true;

        changeState(SceneState.END);
    }

    private IEnumerator SendId()
    {
    // Set before the request so a second OK press during the await starts no second send.
    _exclusiveFlg = true;
        // テキストを初期化
    WarnTextObject.GetComponent<UILabel>().text = string.Empty;

    APIResult ret = null;

    // 自分のmid
    string mid = _myUserInfo["mid"].ToString();
    // シリアルIDを送る
    yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.SendSerialPresent(mid, _campaignKey, _SerialId, result =>
    {
      ret = result;
    }));

    // ret is assigned by the callback while the request coroutine runs, so it is read only after
    // the yield returns.
    Lg.d("ret.apiStatus=" + ret.apiStatus);

    // Statuses other than NG and OK change no state and only release the lock below.
    switch (ret.apiStatus)
    {
      case APIResult.STATUS.NG:
        // ダメだったら
        changeState(SceneState.NOTFOUND);
        break;

      case APIResult.STATUS.OK:
        // うまくいっていたら
        SearchButtonObject.SetActive(false);
        changeState(SceneState.PRESENTGET);
        break;
    }

    // Released for every outcome, including after PRESENTGET where CONFIRM has already cleared it.
    _exclusiveFlg = false;
  }


  /// <summary>
  /// Does nothing while the API manager has an interruption latched, so no text or button changes
  /// are made then.
  /// </summary>
  private void changeState( SceneState i_state )
  {
    if (SingletonMonoBehaviour<APIManager>.Instance.GetInterruptionStatus() != APIResult.STATUS.OK)
    {
      return;
    }
    switch (i_state)
    {
      case SceneState.START:
        break;

      case SceneState.NOTFOUND:
        InfoTextObject.GetComponent<UILabel>().text = "シリアルコード入力";
        WarnTextObject.GetComponent<UILabel>().text = "このシリアルコードは使用できませんでした";
        // Clearing both keeps the stored id in step with the emptied field.
        _SerialId = string.Empty;
        InputSerialObject.GetComponent<UIInput>().value = string.Empty;
        changeState( SceneState.START );
        break;

      case SceneState.PRESENTGET:
          SearchButtonObject.SetActive(false);
          EndButtonObject.SetActive(true);
          // Hiding the input keeps a second code from being entered on the same visit to this
          // screen.
          InputSerialObject.SetActive(false);
          InfoTextObject.GetComponent<UILabel>().text = "シリアルコード入力完了";
          InfoText2Object.GetComponent<UILabel>().text = "プレゼントボックスから" + Environment.NewLine + "プレゼントを受取ってください";
          changeState(SceneState.CONFIRM);
        break;

      case SceneState.CONFIRM:
        _exclusiveFlg = false;
        break;

      case SceneState.END:
        SingletonMonoBehaviour<MenuMain>.Instance.historyBack();
        break;
    }
  }
}
