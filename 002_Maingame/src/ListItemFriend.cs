/*
 * Fills one friend row from a friend dictionary: name, rank and a relative last-play time. It
 * keeps the leader unit so the sort type can set the status text. A click sends the row's absolute
 * index to the parent's PushDetail.
 */
using UnityEngine;
using System.Collections.Generic;
using DeckUtil;

public class ListItemFriend : MonoBehaviour {

	public UILabel lblFriendName;
	public UILabel lblRank;
	public UILabel lblPlayTime;
	public UILabel lblStatus;

	// サムネイルボタン
	public ThumbnailButton texThumbnail;	

	private Dictionary<string,object> _friend	= null;
	private Dictionary<string,object> _unitData	= null;

	int _myPosition = -1;

	public void SetFriend(Dictionary<string,object> data){
		Friend = data;
	}

	public Dictionary<string,object> Friend {
		set {
			_friend = value;	
			// Stored before the labels because the SortType setter reads it; Friend must be set
			// before SortType.
			_unitData	= (Dictionary<string,object>)_friend["leader_unit"]; 			

			lblFriendName.text = System.Convert.ToString( _friend["name"] );
			Rank = "ランク：" + (string)_friend ["level"];

			// 最終プレイ時間算出
			string	strLastUpdate = string.Empty;

			System.DateTime 	now_dt = SingletonMonoBehaviour<APIManager>.Instance.UtcNowDateTimeOnServer;
			System.TimeSpan		time_span;

			System.DateTime? nullableTime = SingletonMonoBehaviour<APIManager>.Instance.GetUtcDateTimeOnServer (System.Convert.ToString(_friend ["last_update"]));

			// Shows the largest nonzero unit, e.g. 1 day 5 hours gives "1日前". Under a minute shows
			// one minute, and an unparsed time leaves the label empty.
			if (nullableTime != null) {
				time_span = now_dt - (System.DateTime)nullableTime;

				strLastUpdate = "最終プレイ：";

				// 日
				if (time_span.Days > 0) {
					strLastUpdate += time_span.Days + "日前";
					//  時間
				} else if (time_span.Hours > 0) {
					strLastUpdate += time_span.Hours + "時間前";
					//  分
				} else if (time_span.Minutes > 0) {
					strLastUpdate += time_span.Minutes + "分前";

				} else {
					// 一分未満
					strLastUpdate += "1分前";
				}
			}

			lblPlayTime.text = strLastUpdate;
		}
	}

	public string Name {
		set {
			lblFriendName.text = value;
		}
	}

	public string Rank {
		set {
			lblRank.text = value;
		}
	}

	public string PlayTime {
		set {
			lblPlayTime.text = value;
		}
	}

	public int PosId {
		set {
			_myPosition = value;
		}
	}

	public string Status {
		set {
			lblStatus.text = value;
		}
	}


	public Defs.SortType SortType{
		set {
			lblStatus.text = UnitCollection.UnitStringForSortType(_unitData, value);
		}
	}

	void OnClick( ){
		// PosId comes from Page.updatePage and is the index into the parent's friend list.
		transform.parent.gameObject.SendMessage ("PushDetail", _myPosition);
	}

}
