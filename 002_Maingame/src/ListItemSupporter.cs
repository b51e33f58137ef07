/*
 * Shows one supporter row in the supporter list. Assigning Supporter fills the thumbnail, name,
 * point, rank and friend-time labels from one server dictionary, and keeps the leader unit and its
 * id for later label updates. Label and SortType rewrite the shared label from that kept unit, so
 * Supporter must be set before them. A click stores the whole dictionary in the cache and opens
 * the team confirmation scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ListItemSupporter : MonoBehaviour {
	public UILabel				label;						// 表示用ラベル
	public UILabel				lblSupporterName;			// 助っ人名ラベル
	public UILabel				lblLimitTime;				// フレンド限界時間
	public UILabel				lblRank;					// ランク
	public UILabel				lblPoint;					// ポイント
	public ThumbnailButton 		texThumbnail;				// サムネ
	
	private Dictionary<string, object> supporter;
	private Dictionary<string, object> unit;
	private int unitId;
		
	public Dictionary<string, object> Supporter { set {
		supporter = value; 
		// The leader unit dictionary goes to the thumbnail first and is read back from it, so unit
		// and unitId come from what the thumbnail holds.
		texThumbnail.UnitData =  (Dictionary<string, object>)supporter["leader_unit"];		// これ重要（リーダーユニットのサムネセット）
		unit = texThumbnail.UnitData;
		unitId = Convert.ToInt32(unit["m_unit_id"]);
		
		lblSupporterName.text = (string)supporter["name"];
		// An is_friend of 0 shows the non-friend point value; any other value shows the friend
		// value.
		lblPoint.text = Convert.ToInt32(supporter["is_friend"]) == 0? "冒険者 " + Defs.GET_FRIEND_PT_OTHER + "pt" : 
			"フレンド " + Defs.GET_FRIEND_PT_FRIEND + "pt";
		lblRank.text = "ランク：" + (string)supporter["level"];
		
		string lblLimit = string.Empty;
		// フレンドは期限付き
		if( Convert.ToInt32(supporter["is_friend"]) == 1 )
		{
			DateTime nowTime = SingletonMonoBehaviour<APIManager>.Instance.UtcNowDateTimeOnServer;
			//期限時刻取得
			DateTime? limit_time =  SingletonMonoBehaviour<APIManager>.Instance.GetUtcDateTimeOnServer( Convert.ToString( supporter["limit_time"] ) );
			if(limit_time != null ) {
				TimeSpan span = limit_time.Value - nowTime;
				// Hours are truncated and anything up to one hour shows as one: 2.9 hours gives 2,
				// while 1.5 hours or a limit already passed gives 1.
				int hour = (int)span.TotalHours;
				lblLimit = "あと";
				if (hour > 1)
					lblLimit += hour.ToString() + "時間";
				else
					lblLimit += "1時間";
			}
		}
		// Written on every call, so a non-friend or an unparsed limit clears text left from an
		// earlier supporter.
		LimitTime = lblLimit;
	} }
	
	
	/// <summary>
	/// Sets the label.
	/// </summary>
	/// <value>The label.</value>
	public string Label { set {
		// A negative unitId blanks the label. Otherwise m_unit_id shows as No. plus the id,
		// element_id shows nothing, and any other key shows that field of the leader unit.
		if (unitId < 0) {
			label.text = "";
			return;
		}
			
		switch(value) {
		case "m_unit_id":
			label.text = "No." + unitId;
			break;
		case "element_id":
			label.text = "";
			break;
		default:
			label.text = Convert.ToString(unit[value]);
			break;
		}
	} }
	
	/// <summary>
	/// Sets the type of the sort.
	/// </summary>
	/// <value>The type of the sort.</value>
	public Defs.SortType SortType { set {
		if (unitId < 0) {
			label.text = "";
			return;
		}

		label.text = UnitCollection.UnitStringForSortType(unit, value);
	} }

	/// <summary>
	/// 助っ人名を設定する
	/// </summary>
	/// <value>The name.</value>
	public string Name {
		set	{
			lblSupporterName.text = value;
		}
	}

	/// <summary>
	/// フレンド期間を設定する
	/// </summary>
	/// <value>The LimitTime.</value>
	public string LimitTime {
		set	{
			lblLimitTime.text = value;
		}
	}

	/// <summary>
	/// ランクを設定する
	/// </summary>
	/// <value>The Rank.</value>
	public string Rank {
		set	{
			lblRank.text = value;
		}
	}

	/// <summary>
	/// ポイントを設定する
	/// </summary>
	/// <value>The Point.</value>
	public string Point {
		set	{
			lblPoint.text = value;
		}
	}

	/// <summary>
	/// Raises the click event.
	/// </summary>
	void OnClick() {
		Cache.getInstance().set(Defs.CACHE_KEY.SELECT_SUPPORTER_DATA.ToString(), supporter);
		SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.TeamConfirm);		// APIの弊害により、2回連続ボタン押しちゃうと2つ積み重なっちゃう
	}
}
