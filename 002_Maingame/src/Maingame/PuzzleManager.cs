using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Maingame
{
	/// <summary>
	/// パズル管理. Lives on "_PuzzleManager" beside PanelBase; the 5x5 board of Panel objects is
	/// built under this object (cell x,y at PanelBase.GetPositionToCoordinates).
	/// A turn: the first touch on the board starts the Timer; dragging the held panel onto an
	/// adjacent panel of the same colour merges it there (points added, one chain) and the held
	/// panel moves on; releasing ends the trace and the emptied cells take the next panels. When
	/// the time is up every panel with PanelBase.GetDeleteLimit() points or more vanishes, one
	/// combo each (a star panel may also blow its neighbours away), hinder panels go, the board
	/// is refilled and GetComboGameData hands the vanished panels to the attack.
	/// </summary>
	public class PuzzleManager : MonoBehaviour
	{
		protected enum PuzzleStatus
		{
			INIT,		// 盤面なし
			STOP,		// プレイヤーターン外
			WAIT,		// タッチ待ち（スキル使用可）
			PLAY,		// 時間計測中
			VANISH,		// 消去中
			END			// コンボ情報あり
		}

		protected const int BOARD_SIZE = 5;
		private const int NEXT_NUM = 3;
		// この点数以上のパネルはスター
		private const int STAR_POINT = 10;
		// 妨害パネルの消える時間
		private const float HINDER_END_TIME = 0.8f;

		[SerializeField] private GameObject objPanel;			// Panel プレハブ
		[SerializeField] private GameObject objNextPanelRoot;	// ネクストパネルの並ぶ位置
		[SerializeField] private GameObject objPuzzleStopEffect;	// PuzzleStopEffectFront
		[SerializeField] private GameObject objEffectManager;
		[SerializeField] private GameObject objTimer;

		public int _totalCombo;
		public int _maxCombo;
		public int _totalChain;
		public int _maxChain;
		public int _maxPanel;

		private PanelBase panelBase;
		private EffectManager effectManager;
		private Timer timer;

		protected PuzzleStatus status = PuzzleStatus.INIT;
		private bool hasConf = false;
		private Panel[,] panels = new Panel[BOARD_SIZE, BOARD_SIZE];
		private List<int[]> nextList = new List<int[]>();			// {色, 点数}
		private List<GameObject> nextObjects = new List<GameObject>();
		private Dictionary<int, Dictionary<string, int>> comboData = new Dictionary<int, Dictionary<string, int>>();

		// なぞり中
		private bool tracing = false;
		private int holdX;
		private int holdY;
		private int traceChain;

		// 今ターンのスキル効果
		private int nextColorFix = 0;
		private int nextPointAdd = 0;

		private void Awake()
		{
			panelBase = GetComponent<PanelBase>();
			effectManager = objEffectManager.GetComponent<EffectManager>();
			timer = objTimer.GetComponent<Timer>();
		}

		/// <summary>
		/// Reads stage_timer (seconds per turn) and conf_1 to conf_6, the weight of panel colours 1
		/// to 6 (6 = recovery) among new panels (0 leaves the colour out).
		/// </summary>
		public bool setPuzzleInit(Dictionary<string, object> questGamesConfData)
		{
			if (questGamesConfData == null) {
				return false;
			}
			for (int color = 1; color <= GameCommonConf.RECOVERY_NUM; color++) {
				int num = Convert.ToInt32(questGamesConfData["conf_" + color]);
				for (int i = 0; i < num; i++) {
					panelBase.setRandColorPanel(color);
				}
			}
			timer.SetTimer(Convert.ToInt32(questGamesConfData["stage_timer"]));
			hasConf = true;
			return true;
		}

		private void Update()
		{
			switch (status) {
				case PuzzleStatus.INIT:
					// PanelBase の Start 後に盤面を作る
					if (hasConf && panelBase.GetEnvironmentalCheck()) {
						for (int i = 0; i < NEXT_NUM; i++) {
							nextList.Add(MakeNext());
						}
						FillEmpty();
						DealBoard(false);
						status = PuzzleStatus.STOP;
					}
					break;
				case PuzzleStatus.WAIT:
				case PuzzleStatus.PLAY:
					UpdateTouch();
					// 時間切れ
					if (status == PuzzleStatus.PLAY && !timer.GetTimeEnable()) {
						EndTrace();
						status = PuzzleStatus.VANISH;
						StartCoroutine("VanishPanels");
					}
					break;
			}
		}

		#region 状態
		/// <summary>
		/// True once the board is built.
		/// </summary>
		public bool GetEnvironmentalCheck()
		{
			return status != PuzzleStatus.INIT;
		}

		public bool GetPuzzleInitCheck()
		{
			return GetEnvironmentalCheck();
		}

		/// <summary>
		/// True while the turn waits for its first touch, the only time skills may be used.
		/// </summary>
		public bool GetIsPuzzleStop()
		{
			return status == PuzzleStatus.WAIT;
		}

		public bool GetPuzzleEnd()
		{
			return status == PuzzleStatus.END;
		}

		/// <summary>
		/// プレイヤーターン開始.
		/// </summary>
		public void PuzzleStartStatus()
		{
			comboData = new Dictionary<int, Dictionary<string, int>>();
			timer.ResetTimer();
			status = PuzzleStatus.WAIT;
		}

		/// <summary>
		/// The vanished panels of the turn by combo number: element (panel colour, 6 = recovery),
		/// point, star (1 when the point is STAR_POINT or more). Ends the turn.
		/// </summary>
		public Dictionary<int, Dictionary<string, int>> GetComboGameData()
		{
			status = PuzzleStatus.STOP;
			return comboData;
		}

		/// <summary>
		/// 強制終了 (every enemy fell during the puzzle): no attack follows.
		/// </summary>
		public void PuzzleEndExec()
		{
			StopCoroutine("VanishPanels");
			tracing = false;
			timer.StopTimer();
			EndTurnEffect();
			FillEmpty();
			DealBoard(false);
			status = PuzzleStatus.STOP;
		}

		/// <summary>
		/// 中断からの再開時のパズル停止演出.
		/// </summary>
		public IEnumerator DispPuzzleStopEffect()
		{
			objPuzzleStopEffect.SetActive(true);
			yield return StartCoroutine(objPuzzleStopEffect.GetComponent<PuzzleStopEffectFront>().FadeIn(0.05f, 0.1f));
			objPuzzleStopEffect.SetActive(false);
		}
		#endregion

		#region 盤面
		private Panel CreatePanel(Transform parent, Vector3 localPos, int color, int point)
		{
			GameObject obj = Instantiate(objPanel, Vector3.zero, objPanel.transform.rotation) as GameObject;
			obj.transform.parent = parent;
			obj.transform.localPosition = localPos;
			Panel panel = obj.GetComponent<Panel>();
			panel._EffectManager = effectManager;
			panel.SetPanelColorNum(color);
			panel.SetPanelPoint(point);
			return panel;
		}

		private void SetBoardPanel(int x, int y, int color, int point)
		{
			panels[x, y] = CreatePanel(transform, panelBase.GetPositionToCoordinates(x, y), color, point);
			panels[x, y].SetXY(x, y);
			panels[x, y].setImg("normal");
		}

		/// <summary>
		/// 空きマスにネクストパネルを入れる.
		/// </summary>
		protected virtual void FillEmpty()
		{
			for (int y = 0; y < BOARD_SIZE; y++) {
				for (int x = 0; x < BOARD_SIZE; x++) {
					if (panels[x, y] == null) {
						int[] next = nextList[0];
						nextList.RemoveAt(0);
						nextList.Add(MakeNext());
						SetBoardPanel(x, y, next[0], next[1]);
					}
				}
			}
			RefreshNext();
		}

		private int[] MakeNext()
		{
			int color = nextColorFix > 0 ? nextColorFix : panelBase.getRandColorPanel();
			return new int[]{color, 1 + nextPointAdd};
		}

		private void RefreshNext()
		{
			foreach (GameObject obj in nextObjects) {
				Destroy(obj);
			}
			nextObjects.Clear();
			for (int i = 0; i < nextList.Count; i++) {
				Vector3 pos = new Vector3(panelBase.GetPositionX(i, 0), 0f, 0f);
				Panel panel = CreatePanel(objNextPanelRoot.transform, pos, nextList[i][0], nextList[i][1]);
				panel.setImg("next");
				nextObjects.Add(panel.gameObject);
			}
		}

		private void RemakeNext()
		{
			for (int i = 0; i < nextList.Count; i++) {
				nextList[i] = MakeNext();
			}
			RefreshNext();
		}

		// ターン限りのスキル効果を戻す
		private void EndTurnEffect()
		{
			nextColorFix = 0;
			nextPointAdd = 0;
			timer.EndSkillExecute();
		}

		/// <summary>
		/// Deals the whole board again (all = false: only while no merge is possible), until a merge
		/// is possible.
		/// </summary>
		private void DealBoard(bool all)
		{
			while (all || !HasMerge()) {
				all = false;
				for (int y = 0; y < BOARD_SIZE; y++) {
					for (int x = 0; x < BOARD_SIZE; x++) {
						if (panels[x, y] != null) {
							Destroy(panels[x, y].gameObject);
						}
						SetBoardPanel(x, y, panelBase.getRandColorPanel(), 1);
					}
				}
			}
		}

		// 隣り合う同じ色（妨害以外）があるか
		private bool HasMerge()
		{
			for (int y = 0; y < BOARD_SIZE; y++) {
				for (int x = 0; x < BOARD_SIZE; x++) {
					int color = panels[x, y] != null ? panels[x, y].GetPanelColorNum() : 0;
					if (color != 0 && color != GameCommonConf.ELEMENT_HINDER
					    && ((x + 1 < BOARD_SIZE && panels[x + 1, y] != null && panels[x + 1, y].GetPanelColorNum() == color) || (y + 1 < BOARD_SIZE && panels[x, y + 1] != null && panels[x, y + 1].GetPanelColorNum() == color))) {
						return true;
					}
				}
			}
			return false;
		}

		private static int ToPanelColor(object element)
		{
			int value = Convert.ToInt32(element);
			return GameCommonConf.ELEMENT_TO_PANEL_COLOR.ContainsKey(value) ? GameCommonConf.ELEMENT_TO_PANEL_COLOR[value] : value;
		}

		private Vector3 BoardCenter()
		{
			return transform.position + panelBase.GetPositionToCoordinates(BOARD_SIZE / 2, BOARD_SIZE / 2);
		}

		/// A panel of that colour; PANEL_SKILL_ALL matches every panel.
		private static bool Matches(Panel panel, int color)
		{
			return panel != null && (color == GameCommonConf.PANEL_SKILL_ALL || panel.GetPanelColorNum() == color);
		}

		private bool ExistPanel(int color)
		{
			foreach (Panel panel in panels) {
				if (Matches(panel, color)) {
					return true;
				}
			}
			return false;
		}
		#endregion

		#region なぞり
		/// <summary>
		/// The board cell under the pointer; the board must lie below PanelBase.GetTouchLimitY().
		/// </summary>
		private bool GetTouchCell(out int x, out int y)
		{
			Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			x = (int)Math.Floor((pos.x - transform.position.x) / panelBase.GetPositionX(1, 0) + 0.5f);
			y = (int)Math.Floor((pos.y - transform.position.y) / panelBase.GetPositionY(0, 1) + 0.5f);
			return pos.y < panelBase.GetTouchLimitY() && x >= 0 && x < BOARD_SIZE && y >= 0 && y < BOARD_SIZE;
		}

		private void UpdateTouch()
		{
			int x, y;
			if (TouchManager.PushStart()) {
				if (GetTouchCell(out x, out y) && panels[x, y] != null && panels[x, y].GetPanelColorNum() != GameCommonConf.ELEMENT_HINDER) {
					tracing = true;
					holdX = x;
					holdY = y;
					traceChain = 0;
					// 最初のタッチで時間計測開始
					if (status == PuzzleStatus.WAIT) {
						status = PuzzleStatus.PLAY;
						timer.StartTimer();
					}
				}
			} else if (tracing) {
				if (TouchManager.PushMove()) {
					if (GetTouchCell(out x, out y) && Math.Abs(x - holdX) + Math.Abs(y - holdY) == 1) {
						MergePanel(x, y);
					}
				} else {
					EndTrace();
				}
			}
		}

		/// <summary>
		/// 持っているパネルを隣の同じ色のパネルに合わせる; onto an empty cell it moves there.
		/// </summary>
		private void MergePanel(int x, int y)
		{
			Panel hold = panels[holdX, holdY];
			Panel target = panels[x, y];
			if (target == null) {
				hold.transform.localPosition = panelBase.GetPositionToCoordinates(x, y);
				hold.SetXY(x, y);
				panels[x, y] = hold;
				panels[holdX, holdY] = null;
				holdX = x;
				holdY = y;
				return;
			}
			if (target.GetPanelColorNum() != hold.GetPanelColorNum()) {
				return;
			}
			int beforePoint = target.GetPanelPoint();
			target.SetCompNumber(beforePoint, hold.GetPanelPoint());
			target.SetPanelPoint(beforePoint + hold.GetPanelPoint());
			StartCoroutine(effectManager.Play("PanelTrail", false, new object[]{hold.transform.position, target.gameObject}));
			hold.moveComp();
			panels[holdX, holdY] = null;
			target.setImg("comp");

			holdX = x;
			holdY = y;
			traceChain++;
			_totalChain++;
		}

		private void EndTrace()
		{
			if (tracing) {
				tracing = false;
				if (traceChain > _maxChain) {
					_maxChain = traceChain;
				}
				FillEmpty();
			}
		}
		#endregion

		#region 消去
		private IEnumerator VanishPanels()
		{
			float wait = panelBase.GetWaitTime();
			yield return new WaitForSeconds(wait);

			int combo = 0;
			for (int y = BOARD_SIZE - 1; y >= 0; y--) {
				for (int x = 0; x < BOARD_SIZE; x++) {
					Panel panel = panels[x, y];
					if (panel == null || panel.GetPanelColorNum() == GameCommonConf.ELEMENT_HINDER || panel.GetPanelPoint() < panelBase.GetDeleteLimit()) {
						continue;
					}
					bool bomb = panel.GetPanelPoint() >= STAR_POINT && panelBase.GetSurroundPanelBool();
					combo += panelBase.GetComboAddNum();
					VanishPanel(x, y, combo);
					yield return new WaitForSeconds(wait);

					// 爆弾: 上下左右も消す
					if (bomb) {
						int[,] around = new int[,]{{x + 1, y}, {x - 1, y}, {x, y + 1}, {x, y - 1}};
						for (int i = 0; i < 4; i++) {
							int ax = around[i, 0];
							int ay = around[i, 1];
							if (ax < 0 || ax >= BOARD_SIZE || ay < 0 || ay >= BOARD_SIZE || panels[ax, ay] == null) {
								continue;
							}
							if (panels[ax, ay].GetPanelColorNum() == GameCommonConf.ELEMENT_HINDER) {
								panels[ax, ay].HinderDestroy();
								panels[ax, ay] = null;
							} else {
								combo += panelBase.GetSurroundComboAddNum();
								VanishPanel(ax, ay, combo);
							}
						}
						yield return new WaitForSeconds(wait);
					}
				}
			}

			// 妨害パネルは1ターンで消える
			bool hinder = false;
			for (int y = 0; y < BOARD_SIZE; y++) {
				for (int x = 0; x < BOARD_SIZE; x++) {
					if (panels[x, y] != null && panels[x, y].GetPanelColorNum() == GameCommonConf.ELEMENT_HINDER) {
						panels[x, y].StartCoroutine(panels[x, y].moveEndDestroy());
						panels[x, y] = null;
						hinder = true;
					}
				}
			}
			if (hinder) {
				yield return new WaitForSeconds(HINDER_END_TIME);
			}

			_totalCombo += comboData.Count;
			if (comboData.Count > _maxCombo) {
				_maxCombo = comboData.Count;
			}
			EndTurnEffect();
			FillEmpty();
			// 動かせる組がなければ配り直す
			if (!HasMerge()) {
				DealBoard(false);
				StartCoroutine(effectManager.Play("SkillPanelReset", false, new object[]{BoardCenter()}));
			}
			yield return new WaitForSeconds(wait);
			status = PuzzleStatus.END;
		}

		private void VanishPanel(int x, int y, int comboNum)
		{
			Panel panel = panels[x, y];
			Dictionary<string, int> data = new Dictionary<string, int>();
			data.Add("element", GameCommonConf.PANEL_COLOR_TO_ELEMENT[panel.GetPanelColorNum()]);
			data.Add("point", panel.GetPanelPoint());
			data.Add("star", panel.GetPanelPoint() >= STAR_POINT ? 1 : 0);
			comboData.Add(comboNum, data);
			if (panel.GetPanelPoint() > _maxPanel) {
				_maxPanel = panel.GetPanelPoint();
			}
			panel.comboPanel(comboNum);
			panels[x, y] = null;
		}
		#endregion

		#region 中断保存
		/// <summary>
		/// Board colours and points row by row from the bottom (panel_color, panel_point) and the
		/// next panels (next_color, next_point).
		/// </summary>
		public Dictionary<string, object> GetNowPanelData()
		{
			List<object> colors = new List<object>();
			List<object> points = new List<object>();
			for (int y = 0; y < BOARD_SIZE; y++) {
				for (int x = 0; x < BOARD_SIZE; x++) {
					colors.Add(panels[x, y] != null ? panels[x, y].GetPanelColorNum() : 0);
					points.Add(panels[x, y] != null ? panels[x, y].GetPanelPoint() : 0);
				}
			}
			List<object> nextColors = new List<object>();
			List<object> nextPoints = new List<object>();
			foreach (int[] next in nextList) {
				nextColors.Add(next[0]);
				nextPoints.Add(next[1]);
			}
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("panel_color", colors);
			data.Add("panel_point", points);
			data.Add("next_color", nextColors);
			data.Add("next_point", nextPoints);
			return data;
		}

		public void PuzzlePanelSet(Dictionary<string, object> panelData)
		{
			List<object> colors = (List<object>)panelData["panel_color"];
			List<object> points = (List<object>)panelData["panel_point"];
			List<object> nextColors = (List<object>)panelData["next_color"];
			List<object> nextPoints = (List<object>)panelData["next_point"];

			nextList.Clear();
			for (int i = 0; i < nextColors.Count; i++) {
				nextList.Add(new int[]{Convert.ToInt32(nextColors[i]), Convert.ToInt32(nextPoints[i])});
			}
			for (int y = 0; y < BOARD_SIZE; y++) {
				for (int x = 0; x < BOARD_SIZE; x++) {
					if (panels[x, y] != null) {
						Destroy(panels[x, y].gameObject);
						panels[x, y] = null;
					}
					int color = Convert.ToInt32(colors[y * BOARD_SIZE + x]);
					if (color > 0) {
						SetBoardPanel(x, y, color, Convert.ToInt32(points[y * BOARD_SIZE + x]));
					}
				}
			}
			FillEmpty();
		}

		public Dictionary<string, object> GetNowPuzzleScore()
		{
			Dictionary<string, object> score = new Dictionary<string, object>();
			score.Add("total_combo", _totalCombo);
			score.Add("max_combo", _maxCombo);
			score.Add("total_chain", _totalChain);
			score.Add("max_chain", _maxChain);
			score.Add("max_panel", _maxPanel);
			return score;
		}

		public void SetNowPuzzleScore(Dictionary<string, object> score)
		{
			_totalCombo = Convert.ToInt32(score["total_combo"]);
			_maxCombo = Convert.ToInt32(score["max_combo"]);
			_totalChain = Convert.ToInt32(score["total_chain"]);
			_maxChain = Convert.ToInt32(score["max_chain"]);
			_maxPanel = Convert.ToInt32(score["max_panel"]);
		}
		#endregion

		#region スキル
		// アクションの値: "from" / "to" / "element" (panel colour, 7 = hinder, 999 = every colour),
		// "value" (points, seconds)

		public bool PanelChangeCheck(Dictionary<string, object> action)
		{
			return ToPanelColor(action["from"]) != ToPanelColor(action["to"]) && ExistPanel(ToPanelColor(action["from"]));
		}

		/// <summary>
		/// パネル変化: panels of the colour "from" become "to".
		/// </summary>
		public IEnumerator PanelChange(Dictionary<string, object> action)
		{
			int from = ToPanelColor(action["from"]);
			int to = ToPanelColor(action["to"]);
			foreach (Panel panel in panels) {
				if (Matches(panel, from)) {
					panel.SetPanelColorNum(to);
					panel.setImg("normal");
					StartCoroutine(effectManager.Play("SkillPanelChange", false, new object[]{panel.transform.position}));
				}
			}
			yield return new WaitForSeconds(panelBase.GetWaitTime());
		}

		public bool ChangePanelPointByColorCheck(Dictionary<string, object> action)
		{
			return ExistPanel(ToPanelColor(action["element"]));
		}

		/// <summary>
		/// パネル成長: panels of the colour "element" gain "value" points.
		/// </summary>
		public IEnumerator ChangePanelPointByColor(Dictionary<string, object> action)
		{
			int color = ToPanelColor(action["element"]);
			int point = Convert.ToInt32(action["value"]);
			foreach (Panel panel in panels) {
				if (Matches(panel, color)) {
					panel.SetCompNumber(panel.GetPanelPoint(), point);
					panel.SetPanelPoint(panel.GetPanelPoint() + point);
					panel.setImg("comp");
				}
			}
			yield return new WaitForSeconds(panelBase.GetWaitTime());
		}

		/// <summary>
		/// Time skills only while the timer is not running.
		/// </summary>
		public bool TimeUpdateCheck(Dictionary<string, object> action)
		{
			return !timer.GetTimeEnable();
		}

		/// <summary>
		/// 時間延長: this turn's limit gains "value" seconds (a negative value shortens it).
		/// </summary>
		public IEnumerator TimeUpdate(Dictionary<string, object> action)
		{
			timer.StartSkillExecute();
			timer.SetTimeRemaining(timer.timeLimit + Convert.ToSingle(action["value"]));
			yield return null;
		}

		/// <summary>
		/// 時間固定: this turn's limit becomes "value" seconds.
		/// </summary>
		public IEnumerator TimeUpdateFix(Dictionary<string, object> action)
		{
			timer.StartSkillExecute();
			timer.SetTimeRemaining(Convert.ToSingle(action["value"]));
			yield return null;
		}

		public bool panelNextColorControlCheck(Dictionary<string, object> action)
		{
			return nextColorFix != ToPanelColor(action["element"]);
		}

		/// <summary>
		/// ネクスト色固定: this turn's new panels are all of the colour.
		/// </summary>
		public IEnumerator panelNextColorControl(Dictionary<string, object> action)
		{
			nextColorFix = ToPanelColor(action["element"]);
			RemakeNext();
			yield return null;
		}

		public bool panelNextNumControlCheck(Dictionary<string, object> action)
		{
			return nextPointAdd < Convert.ToInt32(action["value"]);
		}

		/// <summary>
		/// ネクスト点数アップ: this turn's new panels start with "value" more points.
		/// </summary>
		public IEnumerator panelNextNumControl(Dictionary<string, object> action)
		{
			nextPointAdd = Convert.ToInt32(action["value"]);
			RemakeNext();
			yield return null;
		}

		public bool PuzzleResetCheck(Dictionary<string, object> action)
		{
			return GetEnvironmentalCheck();
		}

		/// <summary>
		/// パネル再配置: the whole board is dealt again.
		/// </summary>
		public IEnumerator PuzzleReset(Dictionary<string, object> action)
		{
			DealBoard(true);
			yield return StartCoroutine(effectManager.Play("SkillPanelReset", false, new object[]{BoardCenter()}));
			yield return new WaitForSeconds(panelBase.GetWaitTime());
		}
		#endregion
	}
}
