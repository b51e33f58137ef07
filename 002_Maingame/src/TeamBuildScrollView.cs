/*
 * Horizontal scroll view holding one TeamBuildFrame per team, each LIST_WIDTH apart. Start waits
 * for the team list, builds and positions the frames, scrolls to the saved active team and opens
 * the slide animations. Scrolling switches the active team. Frames call updateData after edits,
 * which refreshes the totals, caches the active team and its remaining cost, and repaints the unit
 * list. On destroy, UpdateTeamInfoToServer runs if Start finished, and the frames go back to the
 * pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeamBuildScrollView : MonoBehaviour
{
    public GameObject prefabFrame;

    /// <summary>
    /// Holds one frame per team; Start sizes it to the team list and fills it.
    /// </summary>
    private TeamBuildFrame[] teamBuildFrames = new TeamBuildFrame[Defs.DECK_MAX];

    private int activeTeam;

    private List<UnitDataManager.Team> teamList;

    /// <summary>
    /// Set at the end of Start; gates the server update in OnDestroy.
    /// </summary>
    private bool isInitialized;

    /// <summary>
    /// Width of one team page, used both for placement and for page detection.
    /// </summary>
    private static int LIST_WIDTH = 700;

    [SerializeField]
    protected UnitListView unitListView;

    [SerializeField]
    protected GameObject rightArrow;

    [SerializeField]
    protected GameObject leftArrow;

    [SerializeField]
    protected GameObject ObjTopLevelWidget;

    [SerializeField]
    protected SelectedUnit selectedUnit;

    [SerializeField]
    public bool isCustomPrefab;

    private void updateArrows()
    {
        leftArrow.SetActive(activeTeam > 0);
        rightArrow.SetActive(activeTeam < teamList.Count - 1);
    }

    private void updateData()
    {
        teamBuildFrames[activeTeam].updateParameters();
        Cache.getInstance().set(Defs.CACHE_KEY.UNIT_TEAM_LIST.ToString(), teamBuildFrames[activeTeam].Team);
        Cache.getInstance().set(Defs.CACHE_KEY.UNIT_TEAM_REMAIN_COST.ToString(), teamBuildFrames[activeTeam].RemainCost);
        unitListView.forceUpdatePages();
        updateArrows();
    }

    /// <summary>
    /// Clears the focus, the slot scale and the floating unit before the active team changes or the
    /// list is sorted.
    /// </summary>
    private void unselectUnit()
    {
        teamBuildFrames[activeTeam].focus.SetActive(false);
        teamBuildFrames[activeTeam].StopTween();
        selectedUnit.gameObject.SetActive(false);
    }

    public void WillSort(Defs.SortType sortType)
    {
        unselectUnit();
    }

    public void onScroll()
    {
        // Rounds the clip offset to the nearest page: 1000 / 700 + 0.5 gives page 1, and 1100 /
        // 700 + 0.5 gives page 2.
        int page = (int)(base.GetComponent<UIPanel>().clipOffset.x / (float)LIST_WIDTH + 0.5f);
        if (0 <= page && page < base.gameObject.transform.childCount && activeTeam != page)
        {
            unselectUnit();
            activeTeam = page;
            SingletonMonoBehaviour<UnitDataManager>.Instance.ActiveTeam = activeTeam;
            updateData();
        }
    }

    /// <summary>
    /// Refreshes only when the frame consumed the pick.
    /// </summary>
    public void SelectUnit(ListItemUnit unit)
    {
        if (teamBuildFrames[activeTeam].ListSelected(unit))
        {
            updateData();
        }
    }

    private void OnDestroy()
    {
        if (isInitialized)
        {
            try
            {
                SingletonMonoBehaviour<UnitDataManager>.Instance.UpdateTeamInfoToServer();
            }
            catch (NullReferenceException)
            {
                Lg.d("maybe UnitDataManager was gone.");
            }
        }
        try
        {
            foreach (TeamBuildFrame teamBuildFrame in teamBuildFrames)
            {
                SingletonMonoBehaviour<TeamBuildFramePool>.Instance.ReturnItem(teamBuildFrame.gameObject);
            }
        }
        catch (NullReferenceException)
        {
            Lg.d("maybe MenuMain instance was gone.");
        }
    }

    /// <summary>
    /// Runs as a coroutine, so nothing below happens until GetTeamList delivers the list.
    /// </summary>
    private IEnumerator Start()
    {
        yield return StartCoroutine(SingletonMonoBehaviour<UnitDataManager>.Instance.GetTeamList(delegate(List<UnitDataManager.Team> result)
        {
            teamList = result;
        }));
        teamBuildFrames = new TeamBuildFrame[teamList.Count];
        int pos = 0;
        foreach (UnitDataManager.Team team in teamList)
        {
            GameObject teamBuildFrame = null;
            // Pooled frames are used unless isCustomPrefab asks for fresh copies of prefabFrame.
            teamBuildFrame = ((!isCustomPrefab) ? SingletonMonoBehaviour<TeamBuildFramePool>.Instance.GetItem() : (UnityEngine.Object.Instantiate(prefabFrame) as GameObject));
            teamBuildFrame.name = prefabFrame.name + (pos + 1);
            teamBuildFrame.transform.parent = base.transform;
            teamBuildFrame.transform.localScale = Vector3.one;
            teamBuildFrame.transform.localPosition = new Vector3((float)LIST_WIDTH * (float)pos, 0f, 0f);
            teamBuildFrames[pos] = teamBuildFrame.GetComponent<TeamBuildFrame>();
            teamBuildFrames[pos].id = pos + 1;
            teamBuildFrames[pos].SetTeamData(team);
            teamBuildFrames[pos].selectedUnit = selectedUnit;
            // Frames stay hidden until the scroll position has been set below.
            teamBuildFrame.SetActive(false);
            pos++;
        }
        activeTeam = SingletonMonoBehaviour<UnitDataManager>.Instance.ActiveTeam;
        UIScrollView scrollView = GetComponent<UIScrollView>();
        scrollView.UpdatePosition();
        // Moves the content left by one page width per team; for example, active team 2 shifts by
        // -1400.
        scrollView.MoveRelative(new Vector3(-LIST_WIDTH * activeTeam, 0f, 0f));
        teamBuildFrames[activeTeam].gameObject.GetComponent<UISprite>().SetDirty();
        foreach (TeamBuildFrame frame in teamBuildFrames)
        {
            frame.gameObject.SetActive(true);
            // The active frame is skipped because updateData below recalculates it.
            if (teamBuildFrames[activeTeam] != frame)
            {
                frame.updateParameters();
            }
            frame.focus.SetActive(false);
            frame.StopTween();
        }
        scrollView.UpdateScrollbars(true);
        updateData();
        base.transform.parent.gameObject.GetComponent<SlideAnimation>().openAnimation();
        ObjTopLevelWidget.GetComponent<SlideAnimation>().openAnimation();
        isInitialized = true;
    }
}
