/*
 * Shows a badge with the number of pending friend requests on the friend menu. Start shows the
 * loading indicator, hides both badges and requests the friend list. On success the apply_users
 * count picks the small or large badge, then the indicator is hidden and the menu slides in.
 * RetryRequest reruns the whole load, and OnDestroy hides the indicator in case a load never
 * finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendMenueListView : MonoBehaviour
{
  public GameObject ObjBadgeS;
  public GameObject ObjBadgeL;
  public GameObject ObjBadgeSText;
  public GameObject ObjBadgeLText;
  private List<object> _applyerList;

  // Use this for initialization
  private void Start()
  {
    initRoutine();
  }

  private void initRoutine()
  {
    SingletonMonoBehaviour<MenuMain>.Instance.isShowLoadingIndicator = true;
    this.ObjBadgeL.SetActive( false );
    this.ObjBadgeS.SetActive( false );

    StartCoroutine( SingletonMonoBehaviour<APIManager>.Instance.GetUserFriendList( this.LoadData ) );
  }

  public void RetryRequest()
  {
    initRoutine();
  }

  private void LoadData( APIResult friendret )
  {
    switch( friendret.apiStatus )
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
        SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog(friendret.apiMessage, delegate {
        });
        return;

      case APIResult.STATUS.OK:
        // フレンド申請一覧を取得する

        _applyerList = (List<object>)friendret.data["apply_users"];

        int applyerCount = _applyerList.Count;
        // Counts map to badges: 0 shows none, 7 the small badge with "7", 42 the large badge with
        // "42", and 150 the large badge with "99+".
        if( applyerCount > 0 )
        {
          if( applyerCount < 10 )
          {
            this.ObjBadgeSText.GetComponent<UILabel>().text = this._applyerList.Count.ToString();
            this.ObjBadgeS.SetActive( true );
          }
          else
          {
            if ( applyerCount > 99 )
            {
              this.ObjBadgeLText.GetComponent<UILabel>().text = "99+";
            }
            else
            {
              this.ObjBadgeLText.GetComponent<UILabel>().text = this._applyerList.Count.ToString();
            }
            this.ObjBadgeL.SetActive( true );
          }
        }
        break;
      default:
        return;
    }

    // Retry, NG and unknown statuses return above, so only a successful load hides the indicator
    // and opens the menu.
    SingletonMonoBehaviour<MenuMain>.Instance.isShowLoadingIndicator = false;
    this.GetComponent<SlideAnimation>().openAnimation();
  }

  private void OnDestroy()
  {
    // Checked because the menu singleton can be null by the time this object is destroyed.
    if( SingletonMonoBehaviour<MenuMain>.Instance != null)
    {
      SingletonMonoBehaviour<MenuMain>.Instance.isShowLoadingIndicator = false;
    }
  }
}
