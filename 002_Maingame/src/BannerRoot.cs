/*
 * Shows time-limited campaign banners in a scroll view and rotates through them. Setup builds one
 * child per valid cached banner, loading textures one at a time and dropping any banner whose
 * texture fails. It then calls ScrollBanner every 7 seconds. ScrollBanner and routineSetup share
 * pos, the index of the centered child, and the child order itself, which ScrollBanner rearranges
 * to wrap around.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BannerRoot : MonoBehaviour {

	[SerializeField] protected GameObject scrollView;
	[SerializeField] protected GameObject bannerPrefab;
	
	[SerializeField] protected GameObject rightArrow;
	[SerializeField] protected GameObject leftArrow;
	
	private UICenterOnChild centerOnChild;
	private List<GameObject> displayBanners;
	
	/// <summary>
	/// Index of the currently centered child; it starts at 0, the child routineSetup centers first.
	/// </summary>
	private int pos = 0;
	
	private void ScrollBanner()
	{
		int count = this.scrollView.transform.childCount;
		if (count == 0) return;
		
		// Past the last child, the children are rotated instead of jumping back. With A,B,C and C
		// centered, pos reaches 3 and the loop moves A, then B, to the end, giving C,A,B. pos ends
		// at 0, and the grid centers on child 1, which is A.
		if (++pos < count) {
			this.centerOnChild.CenterOn(this.scrollView.transform.GetChild(pos));
		} else {
			while(--pos > 0) {
				// Setting the parent away and back makes the child the last sibling.
				var go = this.scrollView.transform.GetChild(0);
				go.parent = this.gameObject.transform;
				go.parent = this.scrollView.transform;
			}
			
			this.scrollView.GetComponent<UIGrid>().Reposition();
			this.scrollView.GetComponent<UIScrollView>().ResetPosition();
			this.centerOnChild.CenterOn(this.scrollView.transform.GetChild((++pos)%count));
		}
	}
	
	void Awake()
	{
		this.centerOnChild = this.scrollView.GetComponent<UICenterOnChild>();
	}
	
	void Start ()
	{
	}

	void Update ()
	{
	
	}
	
	public void Setup()
	{
		StartCoroutine(routineSetup());
	}
	
	IEnumerator routineSetup()
	{
		displayBanners = new List<GameObject>();
		var bannerInfoList = Cache.getInstance().get(Defs.CACHE_KEY.CAMPAIGN_BANNER_INFO) as List<object>;
		DateTime nowTime = SingletonMonoBehaviour<APIManager>.Instance.UtcNowDateTimeOnServer;
		foreach(Dictionary<string,object> banner in bannerInfoList)
		{
			if(isValidBanner(banner, nowTime)== false)continue;
			var go = NGUITools.AddChild(scrollView.gameObject, bannerPrefab);
			displayBanners.Add(go);
			go.GetComponent<Banner>().stringKey = System.Convert.ToString( banner["key"]);
			var url = System.Convert.ToString(banner["banner_url"]);
			// Waiting on each texture keeps the loads one at a time. A null texture destroys the
			// child and drops it from the list, so the arrow check below counts only loaded
			// banners.
			yield return StartCoroutine(ResourceManager.GetTextureWithVersion(url, delegate (Texture2D tex){
				if(tex == null)
				{
					Destroy(go);
					displayBanners.Remove(go);//存在しないのでリストからもはずす
					return;
				}
				go.GetComponent<UITexture>().mainTexture = tex;
			}));
		}
		if(displayBanners.Count > 1)
		{
			rightArrow.SetActive(true);
			leftArrow.SetActive(true);
		}
		else
		{
			rightArrow.SetActive(false);
			leftArrow.SetActive(false);
		}
		scrollView.GetComponent<UIGrid>().Reposition();
		if(scrollView.transform.childCount > 0)
		{
			this.centerOnChild.CenterOn(this.scrollView.transform.GetChild(0));	
		}
		yield return new WaitForSeconds(0.2f);
		// The first rotation comes 7 seconds after this, then one every 7 seconds.
		InvokeRepeating ("ScrollBanner" , 7, 7);

		this.GetComponent<SlideAnimation>().openAnimation();
		yield break;
	}
	
	/// <summary>
	/// Returns true only strictly inside the window and only when both times parse. With start
	/// 10:00 and end 12:00, a time of exactly 12:00 is rejected.
	/// </summary>
	private bool isValidBanner(Dictionary<string, object> banner, DateTime nowTime)
	{
		bool ret = false;
		DateTime? start = SingletonMonoBehaviour<APIManager>.Instance.GetUtcDateTimeOnServer((System.Convert.ToString( banner["start_time"])));
		DateTime? end   = SingletonMonoBehaviour<APIManager>.Instance.GetUtcDateTimeOnServer((System.Convert.ToString( banner["end_time"])));
		if(start.HasValue && end.HasValue)
		{
			ret = start.Value < nowTime && nowTime < end.Value;
		}
		return ret;
	}
}
