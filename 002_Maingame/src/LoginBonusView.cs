/*
 * Fills the login bonus screen in Awake from a dictionary supplied by MenuMain, or from the
 * built-in test JSON when none is given. It formats the day count into the label and shows one
 * icon and label per reward. It then sets each day slot's sprite and state from the bonus list and
 * points the arrows up to the current day.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class LoginBonusView : MonoBehaviour {

	[SerializeField] protected UILabel day;	// {0}
	[SerializeField] protected UIGrid bonusItemGrid;

	[SerializeField] protected GameObject[] bonusIcon;
	[SerializeField] protected UILabel[] bonusLabels;
	[SerializeField] protected LoginBonusItem[] loginBonusItem;
	
	[SerializeField] protected UISprite[] arrows;
	[SerializeField] protected string[] arrowsSpriteName;

	private Dictionary<string , object> loginBonusInfo;
	private int dayCount;

	//デバッグ用テストJSON
	private static string TEST_JSON = "{\"day_cnt\": 12,\"bonus_info\": [{\"item_name\": \"500ゴールド\",\"img_no\": 2},{\"item_name\": \"200フレンドpt\",\"img_no\": 3},{\"item_name\": \"星水晶x1\",\"img_no\": 1}],\"bonus_list\": [{\"day\": 7,\"img_no\": \"1\"},{\"day\": 8,\"img_no\": \"2\"},{\"day\": 9,\"img_no\": \"3\"},{\"day\": 10,\"img_no\": \"4\"},{\"day\": 11,\"img_no\": \"5\"},{\"day\": 12,\"img_no\": \"1\"}]}";
	private void Awake()
	{
		// メニューから渡された情報
		loginBonusInfo = SingletonMonoBehaviour<MenuMain>.Instance.GetMessages() as Dictionary<string, object>;

		if(loginBonusInfo == null)
		{
			// デバッグ用
			loginBonusInfo = (Dictionary<string, object>)Json.Deserialize(TEST_JSON);
		}

		// ex.ログイン7日連続目
		dayCount = System.Convert.ToInt32(loginBonusInfo["day_cnt"]);

		// ex.なかま+1とか
		List<object> bonusInfoList = (List<object>)loginBonusInfo["bonus_info"];

		// ex.7日目は何、8日目は何、っていうリスト
		List<object> bonusList = (List<object>)loginBonusInfo["bonus_list"];

		day.text = string.Format(day.text, dayCount);

		foreach(Dictionary<string, object> info in bonusInfoList)
		{
			// img_no is 1-based; img_no 2 shows bonusIcon[1] and writes bonusLabels[1].
			int i = System.Convert.ToInt32(info["img_no"]) - 1;
			bonusIcon[i].SetActive(true);
			bonusLabels[i].text = System.Convert.ToString(info["item_name"]);
		}

		int itemCount = 0;
		// Entries fill loginBonusItem slots in list order, so the list may not be longer than that
		// array.
		foreach(Dictionary<string, object> bonusItem in bonusList)
		{
			int bonusDay = System.Convert.ToInt32(bonusItem["day"]);
			int img_no = System.Convert.ToInt32(bonusItem["img_no"]) - 1;

			loginBonusItem[itemCount].type = img_no;

			LoginBonusItem.STATE state = LoginBonusItem.STATE.NOT_GET;
		
			// With the test data (day_cnt 12), days 7 to 11 become ALREADY_GET and day 12 in slot
			// 5 becomes GET. Arrows 0 to 4 get arrowsSpriteName[0] and the rest get [1].
			if(bonusDay == dayCount)
			{
				state = LoginBonusItem.STATE.GET;

				for(int i = 0; i < arrows.Length; i ++)
				{
					arrows[i].spriteName = i < itemCount ? arrowsSpriteName[0] : arrowsSpriteName[1];
				}
			}
			if(bonusDay < dayCount)
			{
				state = LoginBonusItem.STATE.ALREADY_GET;
			}

			loginBonusItem[itemCount].state = state;

			itemCount++;
		}

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
