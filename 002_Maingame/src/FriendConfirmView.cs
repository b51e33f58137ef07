/*
 * Builds a vertical list of friend entries from the player's friend list. Start requests the list,
 * and on success one prefab instance per friend is placed under this object, each further down,
 * and given that friend's data. RetryRequest reruns the request. Afterwards short lists have
 * scrolling turned off and the parent is told to play its opening animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendConfirmView : MonoBehaviour
{
  /// <summary>
  /// Lists with this many items or fewer get no scrolling: 5 entries disable it, 6 keep it.
  /// </summary>
  private const int makeItemLimit = 5;

  public GameObject ListItemPrefab;
  private List<object> friendList;

  /// <summary>
  /// Y of the next item, lowered as items are placed, so with the 110 step items sit at 240, 130,
  /// 20, -90 and so on; being a field, it does not reset between loads.
  /// </summary>
  private float fltListStartY = 240.0f;
  private float fltListInterval = 110;

  private void loadData( APIResult data )
  {
    switch( data.apiStatus )
    {
      case APIResult.STATUS.RETRY:
        SingletonMonoBehaviour<APIManager>.Instance.RetryObject = this.gameObject;
        SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog(delegate {
          SingletonMonoBehaviour<APIManager>.Instance.SendRetry();
        },
        delegate {
          //却下
        });
        return;

      case APIResult.STATUS.NG:
        SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog(data.apiMessage, delegate {
        });
        return;

      case APIResult.STATUS.OK:
        break;
      default:
        return;
    }

    GameObject gameObject = this.gameObject;
    int cnt = 0;


    if( data == null )
    {
      //性能テストの為　パーティーリストを15件に指定して行う
      for (int i = 0; i < 15; i++)
      {
        GameObject icon = UnityEngine.Object.Instantiate(ListItemPrefab) as GameObject;
        icon.transform.parent = gameObject.transform;
        icon.transform.localPosition = new Vector3(0f, (fltListStartY), 0f);
        icon.transform.localScale = new Vector3(1f, 1f, 1f);
        fltListStartY -= fltListInterval;
        cnt++;
      }
    }
    else
    {
      friendList = (List<object>)data.data["friends"];

      int i = 0;
      foreach( Dictionary<string, object> friend in friendList )
      {
        GameObject icon = UnityEngine.Object.Instantiate(ListItemPrefab) as GameObject;
        icon.transform.parent = gameObject.transform;
        icon.transform.localPosition = new Vector3(0f, (fltListStartY), 0f);
        icon.transform.localScale = new Vector3(1f, 1f, 1f);

        // The prefab must carry a ListItemFriend component, which receives the friend's
        // dictionary.
        ListItemFriend listItemFriend = icon.GetComponent<ListItemFriend>();
        listItemFriend.Friend = friend;

        fltListStartY -= fltListInterval;
        cnt++;
        i++;
      }

    }
    //5件よりデータが少ない場合スクロールバーを無効に
    if( cnt <= makeItemLimit )
    {
      UIScrollView uiscroll = base.gameObject.GetComponent<UIScrollView>();
      uiscroll.enabled = false;
    }

    // SendMessage calls openAnimation on whichever component of the parent object defines it.
    base.transform.parent.gameObject.SendMessage("openAnimation");
  }

  private void Start()
  {
    initRoutine();
  }

  private void initRoutine()
  {
    StartCoroutine( SingletonMonoBehaviour<APIManager>.Instance.GetUserFriendList( initCallBack ) );
  }

  private void initCallBack( APIResult data )
  {
    loadData( data );
  }

  public void RetryRequest()
  {
    initRoutine();
  }
}
