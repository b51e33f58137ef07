using UnityEngine;
using System.Collections.Generic;
using QuestManager = Maingame.QuestManager;

namespace TutorialMaingame
{
	/// <summary>
	/// The tutorial's puzzle: the battle's puzzle whose board at the start of player turn n of tutorial battle t holds
	/// the scripted panels of GameDataAPI.getTutoPanel(n + 3t); the other cells stay empty for the turn's traces (a held panel
	/// moves through them) and take the next panels once the turn's panels vanish. Turns without a script are played
	/// on the board as it is.
	/// </summary>
	public class PuzzleManager : Maingame.PuzzleManager
	{
		[SerializeField] protected GameDataAPI tutoDataApi;				// getTutoPanel
		[SerializeField] protected Maingame.GameDataAPI gameDataApi;	// startPuzzlePanel: laid on the board before each player turn
		[SerializeField] protected QuestManager questManager;

		private int scriptedTurn;
		private bool resumed;
		private bool keepBlanks;

		private void Start()
		{
			// A resumed battle restores its saved board, which already holds that turn's script.
			resumed = gameDataApi.startPuzzlePanel != null;
		}

		private void LateUpdate()
		{
			int turn = questManager._totalTurn;
			if (turn == 0 && !resumed && GetPuzzleInitCheck()) {
				Script(1);
			} else if (GetPuzzleEnd()) {
				Script(turn + 1);
			}
		}

		private void Script(int turn)
		{
			if (scriptedTurn >= turn) {
				return;
			}
			scriptedTurn = turn;
			// Battle 0 (TUTORIAL_MAINGAME_START) plays boards 1 to 3, battle 1 boards 4 to 6.
			List<object> cells = tutoDataApi.getTutoPanel(turn + 3 * questManager.tutorial_id);
			if (cells.Count == 0) {
				return;
			}
			List<object> colors = new List<object>();
			List<object> points = new List<object>();
			for (int i = 0; i < BOARD_SIZE * BOARD_SIZE; i++) {
				colors.Add(0);
				points.Add(0);
			}
			foreach (Dictionary<string, object> cell in cells) {
				int index = System.Convert.ToInt32(cell["y"]) * BOARD_SIZE + System.Convert.ToInt32(cell["x"]);
				colors[index] = cell["color"];
				points[index] = cell["point"];
			}
			Dictionary<string, object> board = GetNowPanelData();
			board["panel_color"] = colors;
			board["panel_point"] = points;
			gameDataApi.startPuzzlePanel = board;
			keepBlanks = true;
		}

		protected override void FillEmpty()
		{
			if (keepBlanks && status != PuzzleStatus.VANISH) {
				return;
			}
			keepBlanks = false;
			base.FillEmpty();
		}
	}
}
