/*
 * Displays one friend row with name, rank and time since last play, and opens the team
 * confirmation scene when clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ListItemFriendConfirm : MonoBehaviour
{
  public UILabel lblFriendName;
  public UILabel lblRank;
  public UILabel lblPlayTime;
  public ThumbnailButton texThumbnail;

  private Dictionary<string, object> friend;

  /// <summary>
  /// Setting the friend fills all three labels; last_update is parsed as a date, so an unparsable
  /// value throws.
  /// </summary>
  public Dictionary<string, object> Friend
  {
    set
    {
      friend = value;
      lblFriendName.text = (string)friend["name"];
      lblRank.text = "ランク：" + (string)friend["level"];
      lblPlayTime.text = (string)friend["last_update"];
      DateTime nowDate = DateTime.Parse(DateTime.Now.ToString());
      DateTime targetDate = DateTime.Parse((string)friend["last_update"]);
      TimeSpan diffDate = nowDate - targetDate;
      int diffDateHour = (int)diffDate.TotalHours;
      // There is no day unit here: 50 hours shows as 50 hours, and under an hour shows minutes, at
      // least 1.
      if( diffDateHour >= 1 )
      {
        lblPlayTime.text = "最終プレイ：" + (int)diffDate.TotalHours + "時間前";
      }
      else
      {
        if( diffDate.Minutes <= 0 )
        {
          lblPlayTime.text = "最終プレイ：1分前";
        }
        else
        {
          lblPlayTime.text = "最終プレイ：" + diffDate.Minutes + "分前";
        }
      }
    }
  }
  /// <summary>
  /// These setters write text directly, without the formatting that Friend applies.
  /// </summary>
  public string Name {set{lblFriendName.text = value;}}
  public string Rank {set{lblRank.text = value;}}
  public string PlayTime {set{lblPlayTime.text = value;}}

  private void OnClick()
  {
    //遷移先で対象のフレンドのパーティーを出す
    SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.TeamConfirm);
  }

  void Start()
  {
  }

  void Update()
  {
  }
}
