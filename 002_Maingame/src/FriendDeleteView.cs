/*
 * Confirms and then deletes all pending friend requests. Start shows the Yes/No prompt and sends
 * "Open" to the scene object named "FriendDelete". Yes calls the API manager's RegUserFriend with
 * fixed arguments. On success the header and text switch to the completion message and only OK
 * remains. No and OK both return to the previous menu screen, and exclusive_flg stops a second
 * request while one is pending.
 */
using System;
using System.Collections;
using UnityEngine;

public class FriendDeleteView : MonoBehaviour
{
  public enum SceneState
  {
    START,
    DELETE_NO,
    DELETE,
    CONFIRM,
    END,
  }

  public GameObject HeadTextObject;
  public GameObject TextObject;
  public GameObject YesButtonObject;
  public GameObject NoButtonObject;
  public GameObject OkButtonObject;

  /// <summary>
  /// Set while a delete request is pending; DeleteCallback clears it before looking at the result,
  /// so any outcome re-enables Yes.
  /// </summary>
  bool exclusive_flg;

  private void Start()
  {
    this.changeState( SceneState.START );
    // An active object named "FriendDelete" must exist, since Find returns null otherwise.
    UnityEngine.GameObject.Find("FriendDelete").SendMessage( "Open" );
  }

  private IEnumerator DeleteFriend()
  {
    exclusive_flg = true;
    int mid    = 0;
    // The call passes mid 0 and accept 2 as fixed values.
    int accept = 2;
    yield return StartCoroutine( SingletonMonoBehaviour<APIManager>.Instance.RegUserFriend( mid, accept, DeleteCallback ) );
  }

  private void DeleteCallback( APIResult ret )
  {
    exclusive_flg = false;

    switch( ret.apiStatus )
    {
      case APIResult.STATUS.RETRY:
        // Accepting a retry reissues the whole request through PushDeleteYes, which proceeds
        // because the lock was already cleared.
        SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog(delegate {
          PushDeleteYes();
        },
        delegate {
          //却下
        });
        return;

      case APIResult.STATUS.NG:
        SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog(ret.apiMessage, delegate {
        });
        return;

      case APIResult.STATUS.OK:
        break;
      default:
        return;
    }

    // Only OK reaches the completion state; retry, NG and unknown statuses keep the Yes/No prompt.
    changeState( SceneState.DELETE );
  }

  public void PushDeleteYes()
  {
    if( exclusive_flg )
    {
      return;
    }

    StartCoroutine( DeleteFriend() );
  }

  public void PushDeleteNo()
  {
    changeState( SceneState.DELETE_NO );
  }

  public void PushOk()
  {
    changeState( SceneState.END );
  }

  private void changeState( SceneState i_state )
  {
    string text = string.Empty;

    switch (i_state)
    {
      case SceneState.START:
        YesButtonObject.SetActive(true);
        NoButtonObject.SetActive(true);
        OkButtonObject.SetActive(false);
        TextObject.GetComponent<UILabel>().text = "フレンド申請をすべて削除します" + Environment.NewLine + "本当によろしいですか？";
        break;

      case SceneState.DELETE:
        HeadTextObject.GetComponent<UILabel>().text = "フレンド申請削除完了";
        text = "フレンド申請を全件削除しました";
        TextObject.GetComponent<UILabel>().text = text;
        changeState( SceneState.CONFIRM );
        break;

      // Declining leaves the screen without calling the API.
      case SceneState.DELETE_NO:
        changeState( SceneState.END );
        break;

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
