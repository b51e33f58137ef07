/*
 * Runs one quest of a puzzle battle as a state machine that advances a little every frame. Start
 * loads the saved area and turn count, puzzle settings, enemies, player data, skill-condition
 * lists and drop and money counts from gameDataApi, and hands each to its manager. quest_status
 * then stays at GAMESTOP until setStatus_GAMEINIT is called. Update polls the managers and moves
 * through area travel, player and enemy turns, game over and the quest end, using area_status and
 * gameover_status as inner steps. Coroutines set fields such as conditionSkillEnd or quest_status,
 * which Update reads on later frames, and other code reads the outcome through resultQuestEndFlg
 * and resultWinFlg.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Maingame
{
    public class QuestManager:MonoBehaviour
    {
        // ゲーム状態定義
        public enum QuestStatus
        {
            /// <summary>
            /// First member, so it is the value of the uninitialised quest_status field; Update
            /// does nothing here.
            /// </summary>
            GAMESTOP,

            GAMEINIT,
            GAMEINIT_EXEC,
            AREA_CTR,
            AREA_RETURN_GAME,
            AREA_ENEMY_INIT,

            /// <summary>
            /// Saves turn data, restores a loaded puzzle, and decides between PLAYER_DEAD,
            /// ENEMY_TURN and PLAYER_TURN.
            /// </summary>
            GAMETURN_CTR,

            PLAYER_CONTINUE,
            PLAYER_TURN,
            PLAYER_DATA_CHECK,
            PLAYER_SKILL_CHECK,
            PLAYER_CONDITION_SKILL_CHECK,
            PLAYER_END,
            PLAYER_BATTLE,
            ENEMY_TURN,
            ENEMY_DATA_CHECK,
            ENEMY_TURN_END,

            PLAYER_DEAD,

            GAME_END
        }

        // エリアステータス定義
        public enum AreaStatus
        {
            INIT,
            CHECK,
            END
        }

        // ゲームオーバーステータス定義
        public enum GameOverStatus
        {
            INIT,
            CHECK,
            CONTINUE,
            CONTINUE_CHECK,
            END
        }

        // Status定義
        private QuestStatus quest_status;
        /// <summary>
        /// Inner step of AREA_CTR; END resets it to INIT, so each move to a new area runs INIT,
        /// CHECK, END again.
        /// </summary>
        private AreaStatus area_status;
        private GameOverStatus gameover_status;
        public Dictionary<string, System.Object> questGamesConfData { get; set; }
        public int nowAreaId { get; set; }
        [SerializeField]
        protected MainGameManager mainManager;
        [SerializeField]
        protected PuzzleManager puzzleManager;
        [SerializeField]
        protected BattleManager battleManager;
        [SerializeField]
        protected AreaManager areaManager;
        [SerializeField]
        protected SkillManager skillManager;
        [SerializeField]
        protected StatusPopUp statusPopUp;
        [SerializeField]
        protected SkillPopUp skillPopUp;
        [SerializeField]
        protected GameDataAPI gameDataApi;
        [SerializeField]
        protected ContinuePopUp continuePopUp;
        private Dictionary<int, Dictionary<string, System.Object>> playerData;
        public bool resultQuestEndFlg { get; set; }
        public int resultWinFlg { get; set; }
        public bool resultCheckContinue { get; set; }
        /// <summary>
        /// Loaded from the saved temp data in Start and raised by one each time a player turn
        /// starts.
        /// </summary>
        public int _totalTurn;
        public int tutorial_id;

        [SerializeField]
        private GameObject _loadingPanel;

        private Dictionary<int, Dictionary<int, Dictionary<string, object>>> areaEnemyData = new Dictionary<int, Dictionary<int, Dictionary<string, object>>>();
        /// <summary>
        /// Cleared just before CheckConditionSkill starts and set by it when the skills finish;
        /// PLAYER_CONDITION_SKILL_CHECK waits for it.
        /// </summary>
        private bool conditionSkillEnd;
        
        /// <summary>
        /// Copied from mainManager.IsGameReturn in Start and cleared the first time AREA_CTR reads
        /// it, so the return branch runs at most once.
        /// </summary>
        private bool isFirstGameReturn;

        void Start()
        {
            resultQuestEndFlg = false;
            resultWinFlg = GameCommonConf.GAME_LOSE;

            // Both values come from the temp save, so a resumed quest starts in the saved area
            // with the saved turn count.
            nowAreaId = System.Convert.ToInt32(gameDataApi.saveTempData["nowAreaId"]);
            _totalTurn = System.Convert.ToInt32(gameDataApi.saveTempData["totalTurn"]);

            // パズル初期化
            this.questGamesConfData = this.gameDataApi.getMPuzzleConf();
            // A failed setup step is only logged, and Start goes on with the next one.
            if (!this.puzzleManager.setPuzzleInit(this.questGamesConfData))
            {
                Debug.LogError("Error:<QuestManager>puzzleManager.setColorPanel");
            }
            if (!this.areaManager.setAreaBackground(this.questGamesConfData))
            {
                Debug.LogError("Error:<QuestManager>AreaManager.setAreaBackground");
            }

            // エリア・敵
            areaEnemyData = gameDataApi.getAreaEnemyData();
            if (!this.battleManager.SetEnemyParam(areaEnemyData))
            {
                Debug.LogError("Error:<QuestManager>battleManager.SetEnemyParam");
            }
            // Enemies for the starting area are built here; enemies for later areas are built in
            // AREA_ENEMY_INIT.
            if (!this.battleManager.MakeEnemy(nowAreaId))
            {
                Debug.LogError("Error:<QuestManager>battleManager.MakeEnemy");
            }

            // プレイヤー
            playerData = gameDataApi.getPlayerData();
            // Player setup runs as a coroutine; GAMEINIT waits for battleManager.setEndPlayerParam
            // before it calls MakePlayer.
            StartCoroutine(battleManager.SetPlayerParam(playerData));

            // スキル状態支援
            List<Dictionary<string, System.Object>> stateStartData = gameDataApi.GetSkillConditionData("start");
            List<Dictionary<string, System.Object>> stateAttackData = gameDataApi.GetSkillConditionData("attack");
            List<Dictionary<string, System.Object>> stateDefenseData = gameDataApi.GetSkillConditionData("defense");
            List<Dictionary<string, System.Object>> stateRecoverData = gameDataApi.GetSkillConditionData("recover");
            // Each timing's list is passed on only when it is non-null and has at least one entry.
            if (stateStartData != null && stateStartData.Count > 0)
            {
                skillManager.SetSkillConditionSaveParam("start", stateStartData);
            }
            if (stateAttackData != null && stateAttackData.Count > 0)
            {
                skillManager.SetSkillConditionSaveParam("attack", stateAttackData);
            }
            if (stateDefenseData != null && stateDefenseData.Count > 0)
            {
                skillManager.SetSkillConditionSaveParam("defense", stateDefenseData);
            }
            if (stateRecoverData != null && stateRecoverData.Count > 0)
            {
                skillManager.SetSkillConditionSaveParam("recover", stateRecoverData);
            }

            // Battle 設定
            int dropItemNum =  gameDataApi.GetItemDropData();
            // Only a positive drop count is passed on; zero or less leaves battleManager
            // untouched, and the money count below follows the same rule.
            if(dropItemNum > 0)
            {
                battleManager.SetItemDropNum(dropItemNum);
            }

            var money = gameDataApi.GetMoneyData();
            if(money > 0)
            {
                battleManager.SetMoneyNum(money);
            }

            isFirstGameReturn = mainManager.IsGameReturn;
        }

        /// <summary>
        /// Must be called for the quest to leave GAMESTOP; it also resets the area and game-over
        /// steps so a new run starts from INIT.
        /// </summary>
        public void setStatus_GAMEINIT()
        {
            this.quest_status = QuestStatus.GAMEINIT;
            this.area_status = AreaStatus.INIT;
            this.gameover_status = GameOverStatus.INIT;
        }

        void Update()
        {
            // Each case does one step and then returns, so waits such as animations or popups are
            // handled by checking the same condition again on later frames.
            switch (this.quest_status)
            {
                case QuestStatus.GAMESTOP:
                    break;

                case QuestStatus.GAMEINIT:
                    // 待機
                    bool isStart = false;
                    if (this.puzzleManager.GetEnvironmentalCheck())
                    {
                        isStart = true;
                    }
                    // Player units are created only once the puzzle environment check passes and
                    // the player parameters are set.
                    if (isStart && this.battleManager.setEndPlayerParam)
                    {
                        // ユニットの作成
                        this.battleManager.MakePlayer();
                        this.quest_status = QuestStatus.GAMEINIT_EXEC;
                    }
                    break;
                case QuestStatus.GAMEINIT_EXEC:
                    // ゲーム開始前処理
                    quest_status = QuestStatus.AREA_CTR;
                    // Starts the background move for the current area with "start"; AREA_CTR
                    // handles the state from the next frame.
                    this.areaManager.moveBackgraund(this.nowAreaId, "start");

                    break;

                case QuestStatus.AREA_CTR:
                    // On a returning game, the puzzle stop effect plays and AREA_RETURN_GAME waits
                    // for the background to stop before AREA_CTR runs again without this branch.
                    if (isFirstGameReturn)
                    {
                        this.isFirstGameReturn = false;
                        // パズル停止演出
                        StartCoroutine(this.puzzleManager.DispPuzzleStopEffect());
                        this.quest_status = QuestStatus.AREA_RETURN_GAME;
                        break;
                    }
                    // 敵がいる場合
                    if (this.battleManager.CheckEnemyExist())
                    {
                        this.quest_status = QuestStatus.GAMETURN_CTR;
                    }
                    else
                    {
                        //プレイヤー死亡の場合
                        if (this.battleManager.PlayerHp <= 0)
                        {
                            this.quest_status = QuestStatus.GAMETURN_CTR;
                        }
                        // エリア行動
                        switch (this.area_status)
                        {
                            // Example: with nowAreaId at 3, INIT raises it to 4 and scrolls the
                            // background, CHECK waits while _isMove is true, and END either wins
                            // the quest if area 4 is the end area or builds area 4's enemies.
                            case AreaStatus.INIT:
                                this.nowAreaId++;
                                this.areaManager.moveBackgraund(this.nowAreaId, "normal");
                                this.area_status = AreaStatus.CHECK;
                                break;
                            case AreaStatus.CHECK:
                                if (!this.areaManager._isMove)
                                {
                                    this.area_status = AreaStatus.END;
                                }
                                break;
                            case AreaStatus.END:
                                // Reset before branching, so the next cleared area starts the move
                                // from INIT.
                                this.area_status = AreaStatus.INIT;
                                if (this.areaManager.GetIsEndArea(this.nowAreaId))
                                {
                                    this.resultWinFlg = GameCommonConf.GAME_WIN;
                                    this.quest_status = QuestStatus.GAME_END;
                                }
                                else
                                {
                                    this.quest_status = QuestStatus.AREA_ENEMY_INIT;
                                }
                                break;
                        }
                    }
                    break;

                case QuestStatus.AREA_RETURN_GAME:
                    // Waits for the background motion started by the returning branch to finish.
                    if (!this.areaManager._isMove)
                    {
                        this.quest_status = QuestStatus.AREA_CTR;
                    }
                    break;
                case QuestStatus.AREA_ENEMY_INIT:
                    // Unlike in Start, the result of MakeEnemy is not checked here.
                    this.battleManager.MakeEnemy(this.nowAreaId);
                    this.quest_status = QuestStatus.GAMETURN_CTR;
                    break;

                case QuestStatus.GAMETURN_CTR:
                    #region パズル復元
                    // パズル復元
                    if (puzzleManager.GetPuzzleInitCheck())
                    {
                        if (gameDataApi.startPuzzlePanel != null)
                        {
                            puzzleManager.PuzzlePanelSet(gameDataApi.startPuzzlePanel);
                            gameDataApi.startPuzzlePanel = null;
                        }

                        if (gameDataApi.puzzleScore != null)
                        {
                            puzzleManager.SetNowPuzzleScore(gameDataApi.puzzleScore);
                            gameDataApi.puzzleScore = null;
                        }
                    }
                    #endregion

                    // ターン開始前ゲームデータ保存.
                    gameDataApi.SaveTurnGameData();

                    // プレイヤー死亡の場合
                    if (this.battleManager.PlayerHp <= 0)
                    {
                        this.quest_status = QuestStatus.PLAYER_DEAD;
                    }
                    else
                    {
                        // ターンの設定
                        if (this.battleManager.CheckEnemyTurnCount())
                        {
                            this.quest_status = QuestStatus.ENEMY_TURN;
                        }
                        else
                        {
                            this.quest_status = QuestStatus.PLAYER_TURN;
                        }
                    }
                    break;

                case QuestStatus.PLAYER_TURN:
                    // Waits for the puzzle to be ready; the state changes in the same frame, so
                    // _totalTurn rises by exactly one per player turn.
                    if (puzzleManager.GetPuzzleInitCheck())
                    {
                        _totalTurn++;

                        conditionSkillEnd = false;
                        // Started by method name with the "start" timing; the player's puzzle
                        // opens only after these condition skills finish.
                        StartCoroutine("CheckConditionSkill", "start");
                        this.quest_status = QuestStatus.PLAYER_CONDITION_SKILL_CHECK;
                    }
                    break;
                case QuestStatus.PLAYER_CONDITION_SKILL_CHECK:
                    if (conditionSkillEnd)
                    {
                        this.puzzleManager.PuzzleStartStatus();
                        this.quest_status = QuestStatus.PLAYER_DATA_CHECK;
                    }
                    break;

                case QuestStatus.PLAYER_DATA_CHECK:
                    // パズル終了かどうか
                    if (this.puzzleManager.GetPuzzleEnd())
                    {
                        this.quest_status = QuestStatus.PLAYER_END;
                    }
                    // 即座にステータス参照
                    if (TouchManager.PushKeep())
                    {
                        GameObject g = TouchManager.GetRayHitObject();
                        if (g != null)
                        {
                            if (g.tag == "Player")
                            {
                                this.statusPopUp.SetPlayer(g);
                                this.statusPopUp.Open();
                            }
                        }
                    }
                    // タッチアップ制御
                    if (TouchManager.PushUp())
                    {
                        statusPopUp.Close();
                        // オブジェクトの取得
                        GameObject g = TouchManager.GetRayHitObject();
                        if (g != null)
                        {
                            // The skill popup opens only if the puzzle is stopped and the released
                            // touch hit a Player-tagged object; touching an Enemy locks it as the
                            // target.
                            if (puzzleManager.GetIsPuzzleStop() && g.tag == "Player")
                            {
                                skillManager.OpenPopUp(g);
                                quest_status = QuestStatus.PLAYER_SKILL_CHECK;
                            }

                            if (g.tag == "Enemy")
                            {
                                this.battleManager.EnemyLockOn(g);
                            }
                        }
                    }
                    #region "敵がいなくなったばあい、勝注意"
                    // If every enemy is gone during the puzzle, the puzzle is ended and play goes
                    // back to AREA_CTR without the PLAYER_END attack.
                    if (!this.battleManager.CheckEnemyExist())
                    {
                        this.puzzleManager.PuzzleEndExec();
                        quest_status = QuestStatus.AREA_CTR;
                    }
                    #endregion

                    break;
                case QuestStatus.PLAYER_SKILL_CHECK:
                    // TouchManager.PopUpFlag stays true while the skill popup is open or a skill
                    // is running; once both are false it is cleared and the puzzle phase resumes.
                    if (skillPopUp.OpenFlag || skillManager.skillRunning)
                    {
                        TouchManager.PopUpFlag = true;
                    }
                    else
                    {
                        if (!skillPopUp.OpenFlag && !skillManager.skillRunning)
                        {
                            TouchManager.PopUpFlag = false;
                            quest_status = QuestStatus.PLAYER_DATA_CHECK;
                        }
                    }
                    break;
                case QuestStatus.PLAYER_END:
                    this.statusPopUp.Close();
                    // The combo results of the finished puzzle set how the player attacks.
                    Dictionary<int, Dictionary<string, int>> comboGameData = puzzleManager.GetComboGameData();
                    // 攻撃開始
                    battleManager.PlayerAttackStart(comboGameData);
                    quest_status = QuestStatus.PLAYER_BATTLE;
                    break;
                case QuestStatus.PLAYER_BATTLE:
                    // Waits until the attack finishes, then counts one step toward the enemy turn
                    // and checks the area again.
                    if (battleManager.PlayerAttackEnd())
                    {
                        battleManager.AddEnemyTurnCount(1);
                        quest_status = QuestStatus.AREA_CTR;
                    }
                    break;
                case QuestStatus.ENEMY_TURN:
                    // 攻撃開始
                    battleManager.EnemyAttackStart();
                    quest_status = QuestStatus.ENEMY_DATA_CHECK;
                    break;
                case QuestStatus.ENEMY_DATA_CHECK:
                    if (battleManager.EnemyAttackEnd())
                    {
                        quest_status = QuestStatus.ENEMY_TURN_END;
                    }
                    break;
                case QuestStatus.ENEMY_TURN_END:
                    quest_status = QuestStatus.AREA_CTR;
                    break;

                case QuestStatus.PLAYER_DEAD:
                    // ゲームオーバー
                    switch (this.gameover_status)
                    {
                        // INIT starts the game-over view, opens the continue popup and hides
                        // effects that can be hidden; CHECK waits for the popup to close.
                        case GameOverStatus.INIT:
                            StartCoroutine(this.areaManager.GameOverView());
                            this.gameover_status = GameOverStatus.CHECK;
                            continuePopUp.Open();
                            EffectManager.ChangeDisplayHideableEffects(false);
                            break;
                        case GameOverStatus.CHECK:
                            // After the popup closes, the state stays in CHECK if neither
                            // isContinue nor isGameOver is set.
                            if (!continuePopUp.OpenFlag)
                            {
                                if (continuePopUp.isContinue)
                                {
                                    this.gameover_status = GameOverStatus.CONTINUE;
                                }
                                else if (continuePopUp.isGameOver)
                                {
                                    this.gameover_status = GameOverStatus.END;
                                }
                            }
                            break;
                        case GameOverStatus.CONTINUE:
                            _loadingPanel.SetActive(true);

                            // CONTINUE_CHECK does nothing; on success ExeQuestGameContinue itself
                            // moves quest_status and gameover_status on, and on failure the state
                            // stays here.
                            StartCoroutine("ExeQuestGameContinue");
                            this.gameover_status = GameOverStatus.CONTINUE_CHECK;
                            break;
                        case GameOverStatus.CONTINUE_CHECK:
                            break;
                        case GameOverStatus.END:

                            // 次シーン移動用のフラグ
                            this.resultWinFlg = GameCommonConf.GAME_LOSE;

                            this.quest_status = QuestStatus.GAME_END;
                            break;
                    }
                    break;
                case QuestStatus.GAME_END:
                    // The end flag is raised only once the background stops moving; this state is
                    // reached by clearing the last area, by a game over, or by GiveUpGame.
                    if (!this.areaManager._isMove)
                    {
                        // 次シーン移動用のフラグ
                        this.resultQuestEndFlg = true;
                    }
                    break;
            }
        }

        public IEnumerator ExeQuestGameContinue()
        {
            // Cleared first so that the callback from gameDataApi alone decides whether the
            // continue succeeded.
            this.resultCheckContinue = false;
            yield return StartCoroutine(gameDataApi.ExeQuestGameContinue((bool result) => { this.resultCheckContinue = result; }));

            _loadingPanel.SetActive(false);
            areaManager.PlaySoundOfContinue(this.nowAreaId);

            // On success the battle resumes, effects are shown again, the turn controller runs
            // with gameover_status reset to INIT, and the area is reset.
            if (resultCheckContinue)
            {
                EffectManager.ChangeDisplayHideableEffects(true);
                battleManager.BattleContinue();
                quest_status = QuestStatus.GAMETURN_CTR;
                gameover_status = GameOverStatus.INIT;
                areaManager.AreaReset();
            }
            else
            {
                Debug.Log("continue error");
            }
        }

        public IEnumerator GiveUpGame()
        {
            // The game-over view finishes before the result is set to retire and the quest ends.
            yield return StartCoroutine(this.areaManager.GameOverView());
            resultWinFlg = GameCommonConf.GAME_RETIRE;
            quest_status = QuestStatus.GAME_END;
        }

        // 現在のQuestManager がメニューを可能な状態かどうかを判断
        public bool CheckEnebleMenu()
        {
            // The menu is allowed only while the player's puzzle phase is taking input.
            bool result = false;
            if (this.quest_status == QuestStatus.PLAYER_DATA_CHECK)
            {
                result = true;
            }
            return result;
        }

        // 条件スキルを実行し、終了フラグを立てる
        private IEnumerator CheckConditionSkill(string timing)
        {
            // Waits for all condition skills of the given timing, then sets the flag that Update
            // is waiting for.
            yield return StartCoroutine(this.skillManager.ConditionSkillExecute(timing));
            this.conditionSkillEnd = true;
        }

    }
}
