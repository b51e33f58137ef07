/*
 * Runs the home screen's start-up. Start first checks for a server date change and stops there if
 * one is reported. Otherwise it shows at most one boot item in priority order, the login bonus and
 * then stored information. Each is removed from the cache before its scene is pushed, so the next
 * Start does not show it again. A supporter notice opens a dialog without stopping. When none of
 * these stops it, Start requests presents, friend applications and campaign data in parallel, and
 * their callbacks set the badges and feed BannerRoot through the cache.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeView : MonoBehaviour {
	
	public GameObject ObjFriendBadgeS;//フレンド申請通知バッチ小
	public GameObject ObjFriendBadgeL;//フレンド申請通知バッチ大
	public UILabel ObjFriendBadgeSText;
	public UILabel ObjFriendBadgeLText;
	
	public GameObject ObjPresentBadgeS;//プレゼント受け取り通知バッチ
	public GameObject ObjPresentBadgeL;//プレゼント受け取り通知バッチ
	public UILabel ObjPresentBadgeSText;
	public UILabel ObjPresentBadgeLText;
	
	public GameObject ObjBannerRoot;
	
	private List<object> _applyerList;
	private List<object> _presentList;
	
	void Awake()
	{
		// Badges start hidden and are shown only by the load callbacks when a count is above zero.
		ObjFriendBadgeS.SetActive(false);
		ObjFriendBadgeL.SetActive(false);
		ObjPresentBadgeS.SetActive(false);
		ObjPresentBadgeL.SetActive(false);
		// HideSide is switched on only when an active object with that name is found.
		if(GameObject.Find("HideSide") != null)
		{
			SingletonMonoBehaviour<HideSide>.Instance.SetActive(true);
		}
	}
	
	IEnumerator Start()
	{
		APIResult ret = null;
		yield return StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.ChkDateChangeOnce(delegate(APIResult result){
			ret = result;
		}));
		if(ret.apiStatus == APIResult.STATUS.DATE_CHANGE)
		{
			if(SingletonMonoBehaviour<APIManager>.Instance.GetInterruptionStatus() == APIResult.STATUS.OK)
			{
				SingletonMonoBehaviour<APIManager>.Instance.OpenDateChangeDialog();
			}
			yield break;
		}
        // ログインボーナスがある場合それを表示する
        Dictionary<string, object> loginbonus = Cache.getInstance().get(Defs.CACHE_KEY.BOOT_LOGIN_BONUS) as Dictionary<string, object>;
        if (loginbonus != null)
        {
            Cache.getInstance().remove(Defs.CACHE_KEY.BOOT_LOGIN_BONUS);
            SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.LoginBonus, loginbonus );
            yield break;
        }

		string information = Cache.getInstance().get(Defs.CACHE_KEY.BOOT_INFORMATION) as string;
		if(!String.IsNullOrEmpty(information))
		{
			//お知らせを表示
			Cache.getInstance().set(Defs.CACHE_KEY.BOOT_INFORMATION_KEEP, information);
			Cache.getInstance().remove(Defs.CACHE_KEY.BOOT_INFORMATION);
			SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.EventDetail, information);
			yield break;
		}
		string supporter_info = Cache.getInstance().get(Defs.CACHE_KEY.BOOT_SUPPORTER) as string;
		if (!String.IsNullOrEmpty(supporter_info))
		{
			Cache.getInstance().remove(Defs.CACHE_KEY.BOOT_SUPPORTER);
			//お知らせを表示
			var commDia = SingletonMonoBehaviour<CommonDialog>.Instance;
			commDia.SetSize(600, 400);
			commDia.Title = "お知らせ";
			Lg.d(supporter_info);
			commDia.button.SetButton("OK");
			commDia.ContentTextLeftAlign = supporter_info;
			commDia.OpenDialog();
		}

		StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetPresentListOnce(LoadPresentData));
		StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetUserFriendListOnce(LoadFriendData));
		StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetCampaignInfo(LoadBannerData));
	}
	
	void LoadBannerData(APIResult bannerret)
	{
		// Non-OK results leave the banner cache and view untouched.
		if(bannerret.apiStatus != APIResult.STATUS.OK) return;
		

		Dictionary<string,object> responseParse = (Dictionary<string,object>)bannerret.data["result"];
		List<object> campaignInfoList = null;
		if(responseParse.ContainsKey("campaign_info"))
		{
			campaignInfoList = (List<object>)responseParse["campaign_info"];
			Cache.getInstance().set(Defs.CACHE_KEY.CAMPAIGN_INFO , campaignInfoList);
		}
		
			
		// BannerRoot's routineSetup reads this key. Setup runs even when banner_info is absent,
		// using whatever the cache already holds.
		if(responseParse.ContainsKey("banner_info"))
		{
			campaignInfoList = (List<object>)responseParse["banner_info"];
			Cache.getInstance().set(Defs.CACHE_KEY.CAMPAIGN_BANNER_INFO , campaignInfoList);
		}
		
		
		if(ObjBannerRoot != null)
		{
			ObjBannerRoot.GetComponent<BannerRoot>().Setup();	
		}
	}
	
	void LoadPresentData(APIResult presentret)
	{
		if(presentret.apiStatus != APIResult.STATUS.OK) return;
		
		_presentList = (List<object>)presentret.data["present_list"];
		int cnt = _presentList.Count;
		if (cnt > 0 && ObjPresentBadgeS != null)
		{
			// Counts of 1 to 9 use the small badge. Counts of 10 to 100 use the large one with the
			// number, and counts above 100 show 100+.
			if(cnt < 10)
			{
				ObjPresentBadgeSText.text = cnt.ToString();
				ObjPresentBadgeS.SetActive(true);
			}else if(cnt > 100) {
				ObjPresentBadgeLText.text = "100+";
				ObjPresentBadgeL.SetActive(true);
			}else{
				ObjPresentBadgeLText.text = cnt.ToString();
				ObjPresentBadgeL.SetActive(true);
			}
		}
	}
	
	void LoadFriendData(APIResult friendret)
	{
		if(friendret == null ) return;
		if(friendret.apiStatus != APIResult.STATUS.OK) return;
		
		_applyerList = (List<object>)friendret.data["apply_users"];
		int cnt = _applyerList.Count;
		if (cnt > 0 && ObjFriendBadgeS != null)
		{
			// The friend badge caps lower: 10 to 99 show the number, and 100 or more show 99+.
			if(cnt < 10)
			{
				ObjFriendBadgeSText.text = cnt.ToString();
				ObjFriendBadgeS.SetActive(true);
			}else if(cnt > 99) {
				ObjFriendBadgeLText.text = "99+";
				ObjFriendBadgeL.SetActive(true);
			}else{
				ObjFriendBadgeLText.text = cnt.ToString();
				ObjFriendBadgeL.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Reopens the boot information kept by Start, if there is any.
	/// </summary>
	public void PushInfo()
	{
		var info = Cache.getInstance().get(Defs.CACHE_KEY.BOOT_INFORMATION_KEEP) as string;
		if(!String.IsNullOrEmpty(info))
		{
			SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.EventDetail, info);
		}
	}
}
