/*
 * Builds the score result panel from the cached quest result. Each score entry becomes a row in
 * ScoreItemList and adds to a running total. That total's share of achieve_limit_max sets the
 * gauge goal, and the three achieve_limit values place the star marks. A half-second timer reveals
 * the rows one by one, then starts the star, score and gauge animations together. Taps go through
 * OnOk, which moves one step per call: skip the animations, open and close an earned-achievement
 * notice, open the supporter dialog, then return Home.
 */
using UnityEngine;
using System;

public class MainGameResultScoreView : MonoBehaviour {
	[SerializeField]
	protected ScoreItemList _scoreItemList;

	[SerializeField]
	protected StarFrame _starFrame;

	[SerializeField]
	protected ScoreFrame _scoreFrame;

	[SerializeField]
	protected ScoreGaugeFrame _scoreGaugeFrame;

	[SerializeField]
	protected GameObject _buttonNext;

	[SerializeField]
	protected SupporterView _supporterDialg;

	[SerializeField]
	protected NoticeDialog _noticeDialog;

	[SerializeField]
	protected UILabel achieveMessage;

	private int _maxScore = 50000;
	private int _totalScore = 0;

	private float _singleStarPos = 0.5f;
	private float _doubleStarPos = 0.7f;
	private float _thirdStarPos = 1.0f;

	private bool isSupporterDialog = true;
	private bool isShowDialog = false;
	private bool isAnimationEnd = false;

	/// <summary>
	/// Index of the next row that ScoreAnimation reveals.
	/// </summary>
	private int count = 0;

	void Start () {

		APIResult quest_game_result = (APIResult)Cache.getInstance().get(Defs.CACHE_KEY.MAINGAME_DATA_RESULT);

		// Without a cached result there is nothing to show, so the scene goes straight back Home.
		if(quest_game_result == null) {
			SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.Home);
			return;
		}
		
		System.Collections.Generic.Dictionary<string, object> questGameResult = (System.Collections.Generic.Dictionary<string, object>)quest_game_result.data["quest_game_result"];

		
		System.Collections.Generic.List<object> scoreList = (System.Collections.Generic.List<object>)questGameResult["score_list"];
		
		foreach(System.Collections.Generic.Dictionary<string,object> item in scoreList){
			int score = System.Convert.ToInt32(item["score"]);
			string itemName = (string)item["name"];
			string option = (string)item["option"];
			_scoreItemList.AddScoreItem(itemName, option, score);
			_totalScore += score;
		}
		_maxScore = System.Convert.ToInt32(questGameResult["achieve_limit_max"]);

		// The limits arrive as percentages of the gauge length, so 70 becomes 0.7.
		int starParam = System.Convert.ToInt32(questGameResult["achieve_limit_1"]);
		_singleStarPos = starParam / 100.0f;
		
		starParam =  System.Convert.ToInt32(questGameResult["achieve_limit_2"]);		
		_doubleStarPos = starParam / 100.0f;
		
		starParam =  System.Convert.ToInt32(questGameResult["achieve_limit_3"]);		
		_thirdStarPos = starParam / 100.0f;
				
		GetComponent<SlideAnimation>().openAnimation();
		_scoreGaugeFrame.SetGaugeParameter(_singleStarPos, _doubleStarPos, _thirdStarPos);

		_scoreFrame.Score = _totalScore;
		// The gauge goal is the total's share of the maximum, capped at full: 30000 of 50000 gives
		// 0.6, and 60000 of 50000 gives 1.0.
		float gaugePos = Mathf.Min((float)_totalScore/(float)_maxScore ,1.0f);
		_scoreGaugeFrame.SetGaugeGoal(gaugePos);
		_starFrame.StarCount = System.Convert.ToInt32(questGameResult["achieve_cnt"]);

		// Ticks from 0.5 s to 2.5 s reveal rows 0 to 4. The tick at 3.0 s starts the frame
		// animations and cancels the timer.
		InvokeRepeating("ScoreAnimation", 0.5f, 0.5f);
		int achieveGet = System.Convert.ToInt32(questGameResult["achieve_get"]);


		// The notice is only queued here. OnOk opens it once the animations have been skipped.
		if(achieveGet == 1) {
			isShowDialog = true;
			achieveMessage.text = (string)questGameResult["achieve_message"];
		}
	}

	private void ScoreAnimation(){
		if(count < 5){
			_scoreItemList.ActivateChild(count++);
		}else{
			_starFrame.StartAnimation();
			_scoreFrame.StartAnimation();
			_scoreGaugeFrame.StartGaugeAnimation();
			CancelInvoke("ScoreAnimation");
		}
	}

	public void ShowDialog(){
		
		_noticeDialog.showAnimation();
		// Cleared so that OnOk opens the notice only once.
		isShowDialog = false;
	}

	public void HideDialog(){
		
		_noticeDialog.hideAnimation();
	}

	public void ShowSupporterDialog(){
		_supporterDialg.ShowSupporterDialog();
		isSupporterDialog = false;
	}

	public void HideSupporterDialog(){
		SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.Home);
	}

	private void skipAnimations(){
		CancelInvoke("ScoreAnimation");
		_starFrame.SkipAnimation();
		_scoreItemList.SkipAnimation();
		_scoreGaugeFrame.SkipGaugeAnimation();
		_scoreFrame.SkipAnimation();
		isAnimationEnd = true;
	}

	public void OnTapScreen(){
		OnOk();
	}

	/// <summary>
	/// isAnimationEnd is set only by skipAnimations, so the first call always runs the skip, even
	/// after the animations have finished on their own. Each later call takes the first branch that
	/// applies, in this order: open notice, close notice, open supporter dialog, then go Home.
	/// </summary>
	public void OnOk(){
		if(!isAnimationEnd){
			skipAnimations();
		}else if(isShowDialog){
			ShowDialog();
		}else if(_noticeDialog.isActive){
			_noticeDialog.hideAnimation();
		}else if(isSupporterDialog){
			ShowSupporterDialog();
		}else if(_supporterDialg._isActive){
			HideSupporterDialog();
		}else{
			SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.Home);
		}
	}
}
