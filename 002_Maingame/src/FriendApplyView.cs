/*
 * Shows another player's profile and asks whether to send them a friend request. The target comes
 * from the menu's pending message. When there is no message, it is the first entry of the player's
 * friend list, and with neither the screen closes at once. After the profile is drawn, Yes sends
 * the request and the API result selects a sent, already-friends or already-requested layout, each
 * ending with only the OK button shown. No and OK both return to the previous menu screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendApplyView : MonoBehaviour
{
  public enum SceneState
  {
    START,
    APPLY_YES,
    APPLY_NO,
    CONFIRM,
    END,
    ALREADY,
    ALREADY_APPLY
  }

  private Dictionary<string, object> _friendData;

  [SerializeField]
  public List<UIAtlas> atlaslist = new List<UIAtlas>();
  public int max_atlas_charactor_size = 100;

  public GameObject HeadTextObject;

  public GameObject TextObject;
  public GameObject EndTextObject;
  public GameObject FriendIdObject;
  public GameObject FriendBoxObject;
  public GameObject StatusObject;

  public GameObject YesButtonObject;
  public GameObject NoButtonObject;
  public GameObject OkButtonObject;

  /// <summary>
  /// Set by applyFriend; ApplyCallBack clears it only after an already-friends, already-requested
  /// or success result, or when a retry is accepted.
  /// </summary>
  bool exclusive_flg;

  // キャラアイコン作成で使用
  public GameObject CharaIconObj;
  public GameObject NameTextObj;
  public GameObject RankTextObj;
  public GameObject PlayTimeTextObj;

  private IEnumerator Start()
  {
    // A non-null message is treated as the target's data dictionary and cast without checking.
    object getData = SingletonMonoBehaviour<MenuMain>.Instance.GetMessages();
    if( getData == null )
    {
      APIResult ret_friendData = null;
      yield return StartCoroutine( SingletonMonoBehaviour<APIManager>.Instance.GetUserFriendList( (APIResult result) =>
      {
        ret_friendData = result;
      } ) );

      // A failed request or an empty list leaves the screen.
      List<object> friendList = null;
      if( ret_friendData != null && ret_friendData.apiStatus == APIResult.STATUS.OK )
      {
        friendList = ret_friendData.data["friends"] as List<object>;
      }
      if( friendList == null || friendList.Count == 0 )
      {
        changeState( SceneState.END );
        yield break;
      }
      // Only the first friend in the list is shown.
      _friendData = (Dictionary<string, object>)friendList[0];
    }
    else
    {
      _friendData = (Dictionary<string, object>)getData;
    }

    // Dots go after the id's third and sixth characters: id "123456789" becomes "ID：123.456.789".
    // The second Insert needs an id of at least six characters.
    string screen_id = "ID：" + (string)_friendData["screen_id"];
    screen_id = screen_id.Insert(6, ".");
    screen_id = screen_id.Insert(10, ".");
    FriendIdObject.GetComponent<UILabel>().text = screen_id;

    LoadData( _friendData );
  }

  private void LoadData( Dictionary<string, object> data )
  {
    this.NameTextObj.GetComponent<UILabel>().text = (string)data["name"];
    this.RankTextObj.GetComponent<UILabel>().text = "ランク：" + (string)data["level"];

    // Round-tripping the current time through its default string form drops its fractional
    // seconds.
    DateTime nowDate = DateTime.Parse(DateTime.Now.ToString());
    DateTime targetDate = DateTime.Parse((string)data["last_update"]);
    TimeSpan diffDate = nowDate - targetDate;
    // Whole hours since last play, truncated toward zero.
    int diffDateHour = (int)diffDate.TotalHours;

    string text = "最終プレイ：";
    // Elapsed time picks one unit: 50 hours shows 2 days, 5 hours shows 5 hours, and under an hour
    // shows minutes.
    if( diffDateHour >= 24 )
    {
      this.PlayTimeTextObj.GetComponent<UILabel>().text = text + (int)(diffDate.TotalHours / 24) + "日前";
    }
    else if( diffDateHour >= 1 )
    {
      this.PlayTimeTextObj.GetComponent<UILabel>().text = text + (int)diffDate.TotalHours + "時間前";
    }
    else
    {
      // Under one minute, or a last_update in the future, still shows 1 minute.
      if( diffDate.Minutes <= 0 )
      {
        this.PlayTimeTextObj.GetComponent<UILabel>().text = text + "1分前";
      }
      else
      {
        this.PlayTimeTextObj.GetComponent<UILabel>().text = text + diffDate.Minutes + "分前";
      }
    }

    Dictionary<string, object> unit = (Dictionary<string, object>)data["leader_unit"];

    this.CharaIconObj.GetComponent<ThumbnailButton>().UnitData = unit;

    // The unit level is written only when above zero, so a zero level leaves the label's previous
    // text.
    if( Convert.ToInt32(unit["level"]) > 0 )
    {
      StatusObject.GetComponent<UILabel>().text = unit["level"].ToString();
    }

    changeState( SceneState.START );
  }

  private IEnumerator applyFriend()
  {
    exclusive_flg = true;
    // Yes is locked out before the request; ApplyCallBack decides when to release it.
    yield return StartCoroutine( SingletonMonoBehaviour<APIManager>.Instance.ApplyUserFriend( Convert.ToInt32(_friendData["mid"]), ApplyCallBack ) );
  }

  private void ApplyCallBack( APIResult ret )
  {
    switch( ret.apiStatus )
    {
      // Accepting a retry clears the lock and resends through pushYes; declining leaves the lock
      // set, so later Yes presses are ignored.
      case APIResult.STATUS.RETRY:
        SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog(delegate {
          exclusive_flg = false;
          pushYes();
        },
        delegate {
          //却下
        });
        return;

      case APIResult.STATUS.FRIEND_ALREADY:
        changeState( SceneState.ALREADY );
        break;

      case APIResult.STATUS.FRIEND_APPLYED:
        changeState( SceneState.ALREADY_APPLY );
        break;

      // NG and unrecognized statuses return before the lock is released below, so Yes stays
      // disabled after them.
      case APIResult.STATUS.NG:
        SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog(ret.apiMessage, delegate {
        });
        return;

      case APIResult.STATUS.OK:
        changeState( SceneState.APPLY_YES );
        break;
      default:
        return;
    }

    exclusive_flg = false;
  }

  public void pushYes()
  {
    if( exclusive_flg )
    {
      return;
    }
    StartCoroutine( applyFriend() );
  }

  public void pushNo()
  {
    // Declining skips the result layouts and goes straight to END.
    changeState( SceneState.APPLY_NO );
  }

  public void pushOk()
  {
    changeState( SceneState.END );
  }

  private void changeState( SceneState i_state )
  {
    string text = string.Empty;

    switch (i_state)
    {
      case SceneState.START:
        // START plays the panel's slide-in animation and shows Yes and No with OK hidden.
        this.GetComponent<SlideAnimation>().openAnimation();
        TextObject.GetComponent<UILabel>().text = "このユーザーのフレンド申請を行いますか？";
        YesButtonObject.SetActive(true);
        NoButtonObject.SetActive(true);
        OkButtonObject.SetActive(false);
        break;

      // Success hides the target's id and profile box, raises the header to y 50, shows the
      // request-expiry notice and resizes the background sprite to 640 by 330 before moving to
      // CONFIRM.
      case SceneState.APPLY_YES:
        HeadTextObject.GetComponent<UILabel>().text = "フレンド登録申請を送りました";
        Vector3 pos = HeadTextObject.transform.localPosition;
        pos.y = 50;
        HeadTextObject.transform.localPosition = pos;
        FriendIdObject.SetActive(false);
        FriendBoxObject.SetActive(false);
        TextObject.SetActive(false);
        EndTextObject.SetActive(true);
        text = "申請が7日間承認されない場合は" + Environment.NewLine;
        text += "自動的に申請を取り下げます";
        EndTextObject.GetComponent<UILabel>().text = text;
        base.GetComponent<UISprite>().SetDimensions( 640, 330 );
        changeState( SceneState.CONFIRM );
        break;

      case SceneState.APPLY_NO:
        changeState( SceneState.END );
        break;

      case SceneState.ALREADY:
      case SceneState.ALREADY_APPLY:
        FriendIdObject.SetActive(true);
        // pos was declared in the APPLY_YES section; switch sections share one scope, so it is
        // assigned here before use.
        pos = OkButtonObject.transform.localPosition;
        pos.y = -130;
        OkButtonObject.transform.localPosition = pos;
        // Both outcomes share the id and OK-button layout, differing only in header and body text.
        if( i_state == SceneState.ALREADY )
        {
          HeadTextObject.GetComponent<UILabel>().text = "フレンド登録済み";
          TextObject.GetComponent<UILabel>().text = "このユーザーは既にフレンドです";
        }
        else if( i_state == SceneState.ALREADY_APPLY )
        {
          HeadTextObject.GetComponent<UILabel>().text = "フレンド申請済み";
          TextObject.GetComponent<UILabel>().text = "このユーザーは既にフレンド申請済みです";
        }
        changeState( SceneState.CONFIRM );
        break;

      // Every result layout ends here, replacing Yes and No with the single OK button that leads
      // to END.
      case SceneState.CONFIRM:
        YesButtonObject.SetActive(false);
        NoButtonObject.SetActive(false);
        OkButtonObject.SetActive(true);
        break;

      case SceneState.END:
        SingletonMonoBehaviour<MenuMain>.Instance.historyBack();
        break;

      default:
        break;
    }
  }




}
