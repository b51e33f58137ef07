/*
 * Builds the horizontal team confirmation list. Start waits for UnitDataManager's team list,
 * creates one frame per team spaced LIST_WIDTH apart, scrolls to the active team and plays the
 * opening slide animations. onScroll turns the panel's clip offset into a page number, and on a
 * page change updateData refreshes the active frame, writes its team and remaining cost to Cache,
 * and moves the pointer and the arrows. OnDestroy sends the team info to the server when setup
 * finished, then returns the frames to TeamBuildFramePool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamConfirmScrollView : MonoBehaviour
{
	/// <summary>
	/// The width in pixels of one team page; frame positions and page numbers are both derived from
	/// it.
	/// </summary>
	private static int LIST_WIDTH = 700;
	
	public GameObject prefabFrame;
	
	public GameObject ObjConfirmView;	
	public GameObject ObjScrollPointer;
	public GameObject ObjTopLevelWidget;
	public GameObject ObjScrollViewRoot;
	
	[SerializeField]
	protected GameObject rightArrow;
	
	[SerializeField]
	protected GameObject leftArrow;
	
	/// <summary>
	/// Sized to Defs.DECK_MAX; Start fills one slot per team returned by GetTeamList.
	/// </summary>
	private TeamConfirmFrame[] teamFrames = new TeamConfirmFrame[Defs.DECK_MAX];
	
	private int activeTeam;
	
	private List<UnitDataManager.Team> teamList;
	
	private bool isInitialized = false;
	
	// Supportor Data [mid]はキャラクターID[cid]を取れる
	Dictionary<string, object> _SupporterData;
	
	
	private void updateArrows() {
		leftArrow.SetActive(activeTeam > 0);
		// The left arrow shows on any page after the first, and the right arrow on any page before
		// the last team.
		rightArrow.SetActive(activeTeam < teamList.Count - 1);
	}
	
	private void updateData()
	{
		teamFrames[activeTeam].updateParameters();

		// Other screens read the active team and its remaining cost from these Cache keys.
		Cache.getInstance().set (Defs.CACHE_KEY.UNIT_TEAM_LIST.ToString(), teamFrames[activeTeam].Team);
		Cache.getInstance().set (Defs.CACHE_KEY.UNIT_TEAM_REMAIN_COST.ToString(), teamFrames[activeTeam].RemainCost);
		
		ObjScrollPointer.GetComponent<ScrollPointer>().changeNumber(activeTeam);
		updateArrows();
	}
	
	public void onScroll()
	{
		// Adding 0.5 before the int cast rounds to the nearest page: an offset of 1000 gives 1.93,
		// so page 1, while 1100 gives 2.07, so page 2.
		int currentPageNo = (int)(GetComponent<UIPanel>().clipOffset.x / LIST_WIDTH + 0.5);
		
		// The page must lie within the child count and differ from the current one; otherwise
		// scrolling changes nothing.
		if(0 <= currentPageNo && currentPageNo < gameObject.transform.childCount && activeTeam != currentPageNo)
		{
			teamFrames[activeTeam].focus.SetActive(false);
			activeTeam = currentPageNo;
			SingletonMonoBehaviour<UnitDataManager>.Instance.ActiveTeam = activeTeam;
			updateData();
			ObjConfirmView.GetComponent<TeamConfirmView>().SetActiveTeam(activeTeam);
		}
	}

	public void SelectUnit(Dictionary<string, object> unit)
	{
		// アクティブチームのズレ防止のためscrollのみでは更新しない
		if(teamFrames[activeTeam].ListSelected(unit))
		{
			// The data is refreshed only when the frame reports that the selection changed.
			updateData();
		}
	}
	
	void OnDestroy()
	{
		// THINK:MenuMainも削除されるためInstanceチェック必要
		if(isInitialized)
		{
			try
			{
				// UnitDataManager may already be destroyed along with MenuMain, so a
				// NullReferenceException is caught and logged.
				SingletonMonoBehaviour<UnitDataManager>.Instance.UpdateTeamInfoToServer();
			}
			catch(System.NullReferenceException e)
			{
				//またはMenuMainが見つからない場合
				Lg.d("maybe UnitDataManager was gone.");
			}
		}
		else
		{
			//初期化自己の場合はローディングを開始しないようにフラグを入れる
			SingletonMonoBehaviour<MenuMain>.Instance.isShowLoadingIndicator = false;
		}
		
		// FramePoolを開放
		try
		{
			// Frames go back to the pool rather than being destroyed with this object.
			foreach(TeamConfirmFrame frame in teamFrames)
			{
				SingletonMonoBehaviour<TeamBuildFramePool>.Instance.ReturnItem(frame.gameObject);
			}
		}
		catch(System.NullReferenceException e)
		{
			//またはMenuMainが見つからない場合
			Lg.d("maybe MenuMain instance was gone.");
		}
	}

	IEnumerator Start()
	{
		ObjScrollPointer.GetComponent<ScrollPointer>().InitPointer(Defs.DECK_MAX);
		
		_SupporterData = (Dictionary<string, object>)Cache.getInstance().get(Defs.CACHE_KEY.SELECT_SUPPORTER_DATA.ToString());
		
		// Frames are built only after GetTeamList has returned, because the callback is what sets
		// teamList.
		yield return StartCoroutine(
			SingletonMonoBehaviour<UnitDataManager>.Instance.GetTeamList (
				(List<UnitDataManager.Team> result) =>
				{
					teamList = result;
				})
		);


		int pos = 0;
		foreach(var team in teamList)
		{
			GameObject teamFrame = GameObject.Instantiate(prefabFrame) as GameObject;
			// 名前&サイズ＆位置
			teamFrame.name = prefabFrame.name + (pos + 1);
			teamFrame.transform.parent = this.transform;
			teamFrame.transform.localScale = Vector3.one;
			// Page n sits at x = 700 × n, matching the division in onScroll.
			teamFrame.transform.localPosition = new Vector3(LIST_WIDTH * pos, 0.0f, 0.0f);

			// チームデータ&FocusFrameの初期化
			teamFrames[pos] = teamFrame.GetComponent<TeamConfirmFrame>();
			teamFrames[pos].id = pos + 1;
			teamFrames[pos].SetTeamData(team, _SupporterData);
			teamFrame.SetActive(false);
			
			pos++;
		}
		
		activeTeam = SingletonMonoBehaviour<UnitDataManager>.Instance.ActiveTeam;
		ObjConfirmView.GetComponent<TeamConfirmView>().SetActiveTeam(activeTeam);
		
		UIScrollView scrollView = GetComponent<UIScrollView>();
		scrollView.UpdatePosition();
		// Scrolling by -700 × activeTeam brings that page into view; for team index 2 that is
		// -1400.
		scrollView.MoveRelative(new Vector3(-LIST_WIDTH * activeTeam, 0.0f, 0.0f));
		
		teamFrames[activeTeam].gameObject.GetComponent<UISprite>().SetDirty();

		foreach(var frame in teamFrames)
		{
			frame.gameObject.SetActive(true);
		}
		scrollView.UpdateScrollbars(true);
		updateData();

		//	初期表示時のslideアニメ
		ObjConfirmView.GetComponent<SlideAnimation>().openAnimation();
		ObjScrollViewRoot.GetComponent<SlideAnimation>().openAnimation();
		ObjTopLevelWidget.GetComponent<SlideAnimation>().openAnimation();
		// Set last, so that OnDestroy uploads team info only after a complete setup.
		isInitialized = true;
	}
}
