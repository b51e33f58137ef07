/*
 * Runs the active, leader and enemy skills in the tutorial battle and keeps the skill actions that
 * wait for a later trigger. Each skill is a dictionary holding a "skill_action_list" of action
 * dictionaries, and each action's "execute_type" picks its timing. SkillActionExecute applies an
 * action through BattleManager or PuzzleManager, counts down its remaining turns, and files it
 * into one of the per-timing lists through SetSkillCondition. ConditionSkillExecute later runs the
 * filed actions that pass CheckCondition. For an active skill, OpenPopUp must run first: it stores
 * the player that ActiveSkillExecute later reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Object = System.Object;
using BattleManager = Maingame.BattleManager;
using EnemySkillPopUp = Maingame.EnemySkillPopUp;
using Player = Maingame.Player;

namespace TutorialMaingame
{
    /// <summary>
    /// スキルの実行を管理するマネージャー
    /// </summary>
    public class SkillManager : MonoBehaviour
    {
        // スキル実行用の各マネージャークラス
        [SerializeField]
        private GameObject objBattleManager;
        [SerializeField]
        private GameObject objPuzzleManager;
        [SerializeField]
        private GameObject objEffectManager;
        [SerializeField]
        private GameObject objSkillPopUp;
        [SerializeField]
        private GameObject objEnemySkillPopUp;
        [SerializeField]
        private GameObject objSkillIcon;

        /// <summary>
        /// Filled in Awake from the serialized GameObjects. Every later call relies on these, so
        /// Awake must run before anything else here.
        /// </summary>
        private BattleManager battleManager;     // バトルマネージャー
        private PuzzleManager puzzleManager;     // パズルマネージャー
        private EffectManager effectManager;     // エフェクトマネージャー
        private SkillPopUp skillPopUp;           // スキルの名称or説明欄のポップアップ
        private EnemySkillPopUp enemySkillPopUp; // 敵用のスキルの名称or説明欄のポップアップ
        
        /// <summary>
        /// Set only by OpenPopUp and read by ActiveSkillExecute and by the simple_damage action.
        /// Enemy and leader actions that deal damage therefore use whichever player last opened the
        /// popup.
        /// </summary>
        private Player player;               // アクティブスキルを実行したプレイヤー
      
        // スキルを実行中かどうか
        public bool skillRunning;             

		// アクティブ実行のスキルボタンが連打された時用の制御フラグ
        private bool isEnableSkillButton = true;

		// スキルの実行条件
		// 各発火条件に各スキルアクションを登録する
        private List<Dictionary<String, Object>> skillConditionStart = new List<Dictionary<String, Object>>();   // ゲーム開始
        /// <summary>
        /// These lists store the action dictionaries themselves, not copies. A "now_turn" count
        /// changed while one entry runs is seen by every list and skill that holds the same
        /// dictionary.
        /// </summary>
        private List<Dictionary<String, Object>> skillConditionAttack = new List<Dictionary<String, Object>>();  // 攻撃時
        private List<Dictionary<String, Object>> skillConditionDefense = new List<Dictionary<String, Object>>(); // 攻撃を受けた時
        private List<Dictionary<String, Object>> skillConditionRecover = new List<Dictionary<String, Object>>(); // 回復時

		/// <summary>
		/// 初期化呼び出し
		/// </summary>
        void Awake()
        {
            // GetComponent returns null if a serialized object lacks the component, and later
            // calls on that manager would then throw.
            skillPopUp = objSkillPopUp.GetComponent<SkillPopUp>();
            enemySkillPopUp = objEnemySkillPopUp.GetComponent<EnemySkillPopUp>();
            battleManager = objBattleManager.GetComponent<BattleManager>();
            puzzleManager = objPuzzleManager.GetComponent<PuzzleManager>();
            effectManager = objEffectManager.GetComponent<EffectManager>(); 
        }

		/// <summary>
		/// スキルの説明ポップアップを開く
		/// </summary>
        public void OpenPopUp(GameObject invoker)
        {
			//スキルが実行中、またはポップアップが開いている状態なら処理をスキップ
            if (!skillRunning && !skillPopUp.OpenFlag)
            {
                // Remembered so that ActiveSkillExecute knows whose skill to run once the execute
                // button is pressed.
                player = invoker.GetComponent<Player>();

				// アクティブスキルがあるなら、ポップアップを開く
                int id = Convert.ToInt32(player.ActiveSkill["skill_id"]);
                // The popup opens only for a real skill (id above 0) whose cooldown has run out.
                // NowSkillTurn is set to "skill_turn" after each use.
                if (id > 0 && player.NowSkillTurn <= 0)
                {
                    skillPopUp.SetText(player.ActiveSkill["skill_name"].ToString(), player.ActiveSkill["skill_expla"].ToString());
                    // The list copy is shallow, so the action dictionaries are still the ones held
                    // in the player's skill data.
                    List<Object> actionList = new List<Object>(player.ActiveSkill["skill_action_list"] as List<Object>);
               
                    // スキルが実行できるかどうかを取得
                    // 実行可能(条件未指定or条件を満たす) → ボタンを有効
                    // 実行不可(ターン経過時間を満たさない) → ボタンを無効
                    if (IsSkillExecutable(actionList))
                    {
                        // スキルを実行可能にする
                        skillPopUp.EnableExecuteButton();
                    }
                    else
                    {
                        // スキルを実行不要にする
                        skillPopUp.DisableExecuteButton();
                    }                

                    // ポップアップを開く
                    skillPopUp.Open();
                }
            }
        }

		/// <summary>
		/// プレイヤーのスキルがチャージされた時、チャージ準備が出来たときのエフェクトを表示する
		/// </summary>
		/// <returns></returns>
		/// <param name="dispFlag">If set to <c>true</c> disp flag.</param>
		/// <param name="pl">プレイヤー</param>
        public void DispPlayerSkillIcons(bool dispFlag, Player pl)
        {
			// アクティブスキルがチャージされた時
            if (dispFlag)
            {
                // EffectManager.Play takes its target as an object array. Here it is the player's
                // GameObject.
                object[] vArgs = new object[1];
                vArgs[0] = pl.gameObject;

				// スキルチャージのエフェクト
				// スキルチャージ完了(スキルが実行可能になった時)のエフェクトを表示
                StartCoroutine(this.effectManager.Play("SkillReady", false, vArgs));
                // Both effects start without being waited on, so they play together. The icon
                // check below finds the icon through Unity's "(Clone)" suffix on instantiated
                // copies, so repeated calls do not stack icons as long as the prefab is named
                // SkillIcon.
                StartCoroutine(this.effectManager.Play("SkillExecutable", false, vArgs));


                // スキル発動可能なアイコンを、プレイヤーの頭上に表示する
                if(pl.transform.FindChild("SkillIcon(Clone)") == null)
                {
					// アイコンのプレファブを生成
                    GameObject skillIcon = (GameObject)Instantiate(this.objSkillIcon, pl.gameObject.transform.position, this.objSkillIcon.transform.rotation);

					// 呼び出し元プレイヤーの子属性に設定する
					skillIcon.transform.parent = pl.transform;

					// 表示アニメーション再生
                    skillIcon.GetComponent<TweenPosition>().PlayForward();
                }
            }
            else
            {
                // Clearing path: plays the end effect and destroys the icon child if one exists,
                // so a call with no icon shown only plays the effect.
                object[] vArgs = new object[1];
                vArgs[0] = pl.gameObject;

				// スキルが発動されたときのエフェクトを表示
                StartCoroutine(this.effectManager.Play("SkillEnd", false, vArgs));

				// プレイヤーのスキル発動可能だったアイコンの描画を削除する
                if (pl.transform.FindChild("SkillIcon(Clone)") != null)
                {
					// 呼び出し元プレイヤーの属性を削除
                   Destroy(pl.transform.FindChild("SkillIcon(Clone)").gameObject);
                }
            }
        }

		/// <summary>
		/// アクティブスキルを発動(トリガー)追加
		/// </summary>
        public void ActiveSkillInvokeBySkillButton()
        {
			// スキルボタンが押されたとき、フラグを戻して制御
            if(isEnableSkillButton)
            {
                // Cleared before any work starts, so further presses are ignored until
                // EnableSkillButton sets it back 1.5 seconds later.
                isEnableSkillButton = false;
                // Blocks OpenPopUp until ActiveSkillExecute clears this flag after its last
                // action.
                this.skillRunning = true;	// スキル処理中のフラグを設定

				// スキルが押されたら、ポップアップを閉じる
                skillPopUp.Close();
            
				// スキルを実行する
                StartCoroutine("ActiveSkillExecute");

				//	再利用のWAITを入れてスキルボタン連打制限 
                StartCoroutine("EnableSkillButton");
            }
        }

		/// <summary>
		/// スキルボタンの利用を制限する
		/// </summary>
		/// <returns>The button.</returns>
        IEnumerator EnableSkillButton()
        {
			// Wait秒待ち
            yield return new WaitForSeconds(1.5f);
            // Re-enabled on a timer, no matter whether ActiveSkillExecute has finished.
            // skillRunning still keeps the popup closed until then.
            isEnableSkillButton = true;
        }

		/// <summary>
		/// 自プレイヤーのアクティブスキルを実行する
		/// </summary>
        public IEnumerator ActiveSkillExecute()
        {
			// 呼び出し元に自プレイヤーがいるかどうか
            if (player != null)
            {
				// スキルアクションリストを取得し、Execute
                List<System.Object> skillAction = new List<System.Object>(player.ActiveSkill["skill_action_list"] as List<System.Object>);
                if (skillAction != null)
                {
                    // スキル実行開始時のエフェクトを発動
                    object[] vArgs02 = new object[1];
                    // Unlike the other effect calls, this one passes a world position instead of a
                    // GameObject.
                    vArgs02[0] = player.transform.position;

                    // Waits for the invoke effect to finish, so the icon is removed and the
                    // cooldown starts only after it.
                    yield return StartCoroutine(this.effectManager.Play("SkillInvoke", false, vArgs02));

					// エフェクト終了後、アイコンの描画を削除
                    DispPlayerSkillIcons(false, player);
                    
					// スキルの再使用ターンを設定する
                    // スキルターン回数を取得し、個人の保持するターンを設定
                    player.NowSkillTurn = Convert.ToInt32(player.ActiveSkill["skill_turn"]);

					// ポップアップを閉じる
                    skillPopUp.Close();
                } 

                // スキル実行
                foreach (Dictionary<String, Object> action in skillAction) 
				{
					// テーブルで設定された効果ターン
					int enableTurn = Convert.ToInt32(action["enable_turn"]);
					// The first activation adds "now_turn" and "leader_flag" to the shared
					// dictionary. Later activations only reset "now_turn" to "enable_turn", so
					// each use starts a fresh run of turns.
					if (!action.ContainsKey("now_turn"))
					{
						action.Add("now_turn", enableTurn);
						action.Add("leader_flag", false);
					}
					else
					{
						// Example: with enable_turn 3, each activation restores 3 turns, whatever
						// was left from the previous use.
						action["now_turn"] = enableTurn;
					}

					string actionType = string.Empty;
                    // Values 1 to 3 still run the action at once. SkillActionExecute then files it
                    // for that timing. Any other value yields an empty string and the action is
                    // skipped.
                    int executeType = Convert.ToInt32(action["execute_type"]);
					// 何のタイミングで発動するか 
                    switch (executeType)
                    {
                        case 0:
                            actionType = "once";    // 即時
                            break;
                        case 1:
                            actionType = "start";   // ゲーム開始時
                            break;
                        case 2:
                            actionType = "attack";  // 味方攻撃時
                            break;
                        case 3:
                            actionType = "defense"; // 敵からの攻撃時
                            break;
                    }
					//有効なタイミング
                    if (string.Empty != actionType)
                    {
                        // 各アクション実行
                        yield return StartCoroutine(SkillActionExecute(action, actionType));
                    }
                } 
            }
            // Reached even when player is null, so the flag set by the button never stays on.
            skillRunning = false;	// アクティブスキル処理中のフラグを戻す
            yield return null;
        }

        /// <summary>
        /// リーダースキルを実行する
        /// </summary>
        /// <param name="skillList">Skill list.</param>
        public IEnumerator LeaderSkillExecute(Dictionary<String, Object> skillList)
        {
          
			// 渡されたリーダースキルから、スキルアクションを取得する
            List<System.Object> skillAction = new List<System.Object>(skillList["skill_action_list"] as List<System.Object>);

			// 個数がリーダースキルの数だけある
            foreach (Dictionary<String, Object> action in skillAction) 
			{
				// リーダースキルフラグを立ててスキルアクションを実行
                if (!action.ContainsKey("now_turn"))
                {
                    // Leader actions get a count of 999. Since leader_flag is true,
                    // SkillActionExecute never lowers it, so they stay in effect for the whole
                    // battle.
                    action.Add("now_turn", 999);
                }
                if (!action.ContainsKey("leader_flag"))
                {
                    action.Add("leader_flag", true);
                }

				//効果判定
                int executeType = Convert.ToInt32(action["execute_type"]);
                // Only type 0 runs now, and only if its condition holds. Types 1 to 3 are filed
                // for ConditionSkillExecute without being applied yet. Any other type does
                // nothing.
                switch (executeType)
                {
                    case 0:
					// 即時
                        if (CheckCondition(action))
                            yield return StartCoroutine(SkillActionExecute(action, "once"));
                        break;
                    case 1:
					// リーダースキルは常時発動
                        SetSkillCondition(action, "start");
                        break;
                    case 2:
                        SetSkillCondition(action, "attack");
                        break;
                    case 3:
                        SetSkillCondition(action, "defense");
                        break;
                }
            }
            yield return null;
        }

        /// <summary>
        /// 敵自身のスキルを実行する
        /// ※プレイヤーに対する敵スキルは各Playerクラスによって呼ばれる
        /// </summary>
        /// <param name="skillList">Skill list.</param>
        public IEnumerator EnemySkillExecute(Dictionary<String, Object> skillList)
        {
            // Unlike ActiveSkillExecute, each enemy action must first pass CheckCondition. The
            // popup shows only when at least one action passes.
            string skillName = (string)skillList["skill_name"];
            List<System.Object> actionList = new List<System.Object>(skillList["skill_action_list"] as List<System.Object>);

            foreach (Dictionary<String, Object> action in actionList) 
			{
				// テーブルで設定された効果ターン
				int enableTurn = Convert.ToInt32(action["enable_turn"]);
				// Same turn setup as for active skills: "now_turn" is reset to "enable_turn" on
				// every use.
				if (!action.ContainsKey("now_turn"))
				{
					action.Add("now_turn", enableTurn);
					action.Add("leader_flag", false);
				}
				else
				{
					action["now_turn"] = enableTurn;
				}

                // アクションの条件判定
                if (CheckCondition(action))
                {
					// スキル使用時にスキル名を取得するポップアップ
                    enemySkillPopUp.SetText(skillName);
                    // The text is refreshed for each passing action, but Open is called only if
                    // the popup is not already showing.
                    if (false == enemySkillPopUp.OpenFlag)
                    {
                        enemySkillPopUp.Open();
                    }

                    string actionType = string.Empty;
                    int executeType = Convert.ToInt32(action["execute_type"]);
                    switch (executeType)
                    {
                        case 0:
                            actionType = "once";    // 即時
                            break;
                        case 1:
                            actionType = "start";   // ゲーム開始時
                            break;
                        case 2:
                            actionType = "attack";  // 味方攻撃時
                            break;
                        case 3:
                            actionType = "defense"; // 敵からの攻撃時
                            break;
                    }
                    if (string.Empty != actionType)
                    {
                        yield return StartCoroutine(SkillActionExecute(action, actionType));
                        // Set after each action that runs, so BattleManager can tell that an enemy
                        // skill fired this time.
                        battleManager.enemySkillInvoked = true;
                    }
                }
            }
            yield return null;
        }

		/// <summary>
		/// スキルアクションの発動条件を満たしているか判定する
		/// </summary>
		/// <param name="action">スキルアクション</param>
		private bool CheckCondition(Dictionary<String, Object> action)
		{
			// Reads "condition" from the action. An empty string passes at once. Probability, star
			// count and vanish count are judged by BattleManager. Any value not handled by a
			// branch that sets ret leaves the result false.
			bool ret = false;	// 条件を満たしているかどうか
            string con = (string)action["condition"];
            
            switch (con)
            {
                case "":
                    // 条件指定なしの場合はそのまま通過
                    ret = true;
                    break;
                
                case "hp_over_percent":
                    // HPが指定した%以上ならば
                    break;
                
                case "hp_under_percent":
                    // HPが指定した%以下ならば
                    break;
                
                case "combo_element_specified":
                    // 指定属性でのコンボなら
                    break;
                
                case "combo_element_count":
                    // 指定属性でのコンボ数
                    break;

                case "combo_count":
                    // コンボ数
                    break;
                
                case "probability":
                    // 確率(%)
                    ret = battleManager.SkillCheckProbability(action);
                    break;

                case "star_count":
                    // 指定した属性の☆の数
                    ret = battleManager.SkillCheckStarCount(action);
                    break;

                case "vanish_count":
                    // 指定した属性で消したObjectの数が存在するかどうか
                    ret = battleManager.SkillCheckVanishCount(action);
                    break;
            }

			// False is also what ConditionSkillExecute and EnemySkillExecute use to skip the
			// action without touching its turn count.
			return ret;
		}


		/// <summary>
		/// スキルアクションを実行する
		/// </summary>
		/// <returns>The action execute.</returns>
		/// <param name="action">Action.</param>
		/// <param name="callTiming">Call timing.</param>
        private IEnumerator SkillActionExecute(Dictionary<String, Object> action, string callTiming)
        {
            // 効果ターンが残っていなければ何もしない
            int nowTurn = Convert.ToInt32(action["now_turn"]);
            // An action whose count has reached 0 neither runs nor decrements nor re-files. It can
            // stay in a condition list without ever running again.
            if (nowTurn <= 0)
            {
                yield break;
            }

            bool leaderFlag = (bool)action["leader_flag"];

            // The name picks the handler. simple_damage also passes the player field. An unknown
            // name runs nothing, but the turn count below still drops and the action is still
            // re-filed.
            switch (action["action_name"] as string)
            {
                case "attack_param_up":
                    // 属性攻撃力up
                    yield return StartCoroutine(battleManager.SkillAttackParamUp(action));
                    break;

                case "hp_param_up":
                    // 属性体力up
                    yield return StartCoroutine(battleManager.SkillHpParamUp(action));
                    break;

                case "recover_param_up":
                    // 属性回復力up
                    yield return StartCoroutine(battleManager.SkillRecoverParamUp(action));
                    break;

                ////////////////////
                case "reduce_damage_percent":
                    // N%軽減 
                    yield return StartCoroutine(battleManager.SkillReduceDamagePercent(action));
                    break;

                case "star_attack_param_up":
                    // ☆の数に応じて攻撃力up
                    yield return StartCoroutine(battleManager.SkillStarAttackParamUp(action));
                    break;

                case "drop_vanish_recover":
                    yield return StartCoroutine(battleManager.SkillDropVanishRecover(action));
                    break;

                ////////////////////
                case "simple_damage":
					// ダメージを与える
					yield return StartCoroutine(battleManager.SkillSimpleDamage(player, action));
                    break;
                
                case "recovery":
					// HP回復
                    yield return StartCoroutine(battleManager.SkillRecoverHp(action));
                    break;
                
                case "turn_delay":
					// ターン延長
                    yield return StartCoroutine(battleManager.SkillTurnDelay(action));
                    break;
                
                ////////////////////
                case "condition_poison":
					// 毒状態
                    yield return StartCoroutine(battleManager.SkillConditionPoison(action));
                    break;
   
                ////////////////////
                case "panel_change":
					// パネル色をchange
                    yield return StartCoroutine(puzzleManager.PanelChange(action));
                    break;
                
                case "panel_grow":
					// パネルを成長させる color/point/success
                    yield return StartCoroutine(puzzleManager.ChangePanelPointByColor(action));
                    break;
                
                case "panel_time":
					// 最大時間をupdate
                    yield return StartCoroutine(puzzleManager.TimeUpdate(action));
                    break;

                case "panel_time_fix":
					// 最後ののこり秒数を増減させる
                    yield return StartCoroutine(puzzleManager.TimeUpdateFix(action));
                    break;

                ////////////////////
                case "panel_next_color_fixation":
                    // ネクスト色固定
                    yield return StartCoroutine(puzzleManager.panelNextColorControl(action));
                    break;
                
                case "panel_next_up":
                    // ネクスト色増加
                    yield return StartCoroutine(puzzleManager.panelNextNumControl(action));
                    break;

                case "panel_reset":
                    // リセット
                    yield return StartCoroutine(puzzleManager.PuzzleReset(action));
                    break;
            }
 
            // 指定ターン分のみのスキルなのでターンを減らす
            if (!leaderFlag)
            {
                // Example: an attack-timed action with enable_turn 3 runs on activation (3 to 2),
                // then on two attack triggers (2 to 1, 1 to 0), and after that it is skipped.
                // Stored as a boxed int, which Convert.ToInt32 reads back.
                object afterTurn = nowTurn - 1;
                action["now_turn"] = afterTurn;
            }
			//再取得にタイミング追加
            if (callTiming != "once")
            {
                // Files the action for its timing so ConditionSkillExecute can find it. Calls that
                // pass "once" skip this, so the list being walked there is never changed.
                SetSkillCondition(action, callTiming);
            }
        }

		/// <summary>
		/// スキルの条件をつっこんでいく
		/// </summary>
		/// <param name="action">スキルアクション</param>
		/// <param name="callTiming">取得タイミング</param>
        public void SetSkillCondition(Dictionary<String, Object> action, string callTiming)
        {
			// スキルアクションをどのスキルステータスリストにいれるか
            List<Dictionary<String, Object>> skillCondition = null;

			// スキル取得タイミングごとに、条件を登録
            switch (callTiming)
            {
                // "recover" is accepted here, but the execute_type mapping in this class never
                // produces it. Any unknown timing leaves skillCondition null and nothing is filed.
                case "start":
                    // ゲーム開始
                    skillCondition = skillConditionStart;
                    break;
                
                case "attack":
                    // 味方攻撃時
                    skillCondition = skillConditionAttack;
                    break;
                
                case "defense":
                    // 敵からの攻撃時
                    skillCondition = skillConditionDefense;
                    break;

                case "recover":
                    // 回復時
                    skillCondition = skillConditionRecover;
                    break;
            }

            // 結局は違うindexでも同じアクションを登録できる
            if (skillCondition != null && action != null)
            {
            
                // Matches entries by action_name. When neither the new nor the existing entry is a
                // leader action, the entry is replaced in place. A leader action on either side
                // never replaces anything, so it is appended.
                string actionName = (string)action["action_name"];
                bool registered = false;
                int i = 0;
				// 指定ステータスリスト(skillCondition)の要素数
                foreach (Dictionary<String, Object> sc in skillCondition.ToArray())
                {
                    // Walks a copy of the list, so overwriting entries does not change the
                    // collection the foreach is enumerating. i keeps the index in step with that
                    // copy.
                    if (actionName == (string)sc["action_name"])
                    {
                        bool leaderFlag = (bool)action["leader_flag"];
                        if(! (leaderFlag || (bool)sc["leader_flag"]) )
                        {
                            // Every matching non-leader entry is replaced, not only the first.
                            // Example: with [A, leader A] in the list, a new A replaces index 0
                            // and is not appended.
                            skillCondition[i] = action;   // 上書
                            registered = true;
                        }
                        else
                        {
                            // リーダーとあらかじめ指定ステータスリスト(skillCondition)の中に
                            // おんなじアクション指定があった場合
                            i ++;
                            // Skips the entry without replacing it. i is still advanced, so later
                            // indexes stay correct.
                            continue;
                        }
                    }
                  

                    i ++;
                }
              
                // あらかじめ指定ステータスリスト(skillCondition)の中に
                // 同じアクションったものがない場合、無条件に登録する
                if (!registered)
                {
                    // Reached when no entry matched or every match involved a leader action.
                    // Example: a second leader A is appended, so the list can hold the same action
                    // name more than once.
                    skillCondition.Add(action);
                }
            }
        }

		/// <summary>
		/// スキル発動条件を取得する(即時以外)
		/// </summary>
		/// <returns>The skill condition.</returns>
		/// <param name="callTiming">スキル取得タイミング(start/attack/defense)</param>
        public List<Dictionary<String, Object>> GetSkillCondition(string callTiming)
        {
            // Returns the live list, not a copy. Callers that change it change the stored
            // conditions. An unknown timing returns null.
            List<Dictionary<String, Object>> ret = null;

			// タイミングに対応したスキルアクション一覧を返す
            switch (callTiming)
            {
                case "start":
                    ret = skillConditionStart;
                    break;
                case "attack":
                    ret = skillConditionAttack;
                    break;
                case "defense":
                    ret = skillConditionDefense;
                    break;
                case "recover":
                    ret = skillConditionRecover;
                    break;
            }

            return ret;
        }

		/// <summary>
		/// スキルタイミングに応じて、スキルを実行する(即時は射とに実行済みなので、ここでは即時以降の通常スキル)
		/// </summary>
		/// <returns>The skill execute.</returns>
		/// <param name="callTiming">スキル取得タイミン</param>
        public IEnumerator ConditionSkillExecute(string callTiming)
        {
			// 条件に応じたスキルアクションを取る
            List<Dictionary<String, Object>> conditionList = GetSkillCondition(callTiming);

            // スキル条件を満たしたアクションの実行
			// 条件次第で、継続ターン数の変更
			// ひとつのスキルのなかのアクションを取得する
            if (conditionList != null)
            {
                // Runs through the stored list in order. Each passing action is waited on before
                // the next one starts.
                foreach (Dictionary<String, Object> action in conditionList)
                {
                    if (CheckCondition(action))
                    {
                        // "once" is passed so that SkillActionExecute does not re-file the action
                        // and change conditionList while this loop runs over it. The action stays
                        // filed, and its count still drops for non-leader actions.
                        yield return StartCoroutine(SkillActionExecute(action, "once"));
                    }
                }
            }
        }


		/// <summary>
		/// skillリストに指定された効果が使用可能か判定
		/// </summary>
		/// <param name="actionList">スキルリスト</param>
		private bool IsSkillExecutable(List<System.Object> actionList)
		{
			// Stays false for an empty list and for lists whose actions have no check below, so
			// the popup disables the execute button for them.
			bool execFlag = false;

			foreach (Dictionary<String, Object> action in actionList)
			{
				// Only these action names have a check. Any other name leaves execFlag as it was,
				// which is false because the loop stops at the first true.
				switch (action["action_name"] as string)
				{
					// ダメージを与える
				case "simple_damage":
					execFlag = battleManager.SkillSimpleDamageCheck();
					break;
					//HP回復
				case "recovery":
					execFlag = battleManager.SkillRecoverHpCheck();
					break;
					//ターン延長
				case "turn_delay":
					execFlag = battleManager.SkillTurnDelayCheck();
					break;
					// 毒状態
				case "condition_poison":
					execFlag = battleManager.SkillConditionPoisonCheck();
					break;
					// パネル色をchange
				case "panel_change":
					execFlag = puzzleManager.PanelChangeCheck(action);
					break;
					// パネルを成長させる color/point/success
				case "panel_grow":
					execFlag = puzzleManager.ChangePanelPointByColorCheck(action);
					break;
					// 最大時間をupdate
				case "panel_time":
					execFlag = puzzleManager.TimeUpdateCheck(action);
					break;
					// 最後ののこり秒数を増減させる
				case "panel_time_fix":
					execFlag = puzzleManager.TimeUpdateCheck(action);
					break;
					// ネクスト色固定
				case "panel_next_color_fixation":
					execFlag = puzzleManager.panelNextColorControlCheck(action);
					break;
					// ネクスト色増加
				case "panel_next_up":
					execFlag = puzzleManager.panelNextNumControlCheck(action);
					break;
					// リセット
				case "panel_reset":
					execFlag = puzzleManager.PuzzleResetCheck(action);
					break;
				}
				//1つでもtrueならOK
				if (execFlag)
					break;
			}

			// True as soon as any one action can take effect. For example, if panel_reset passes
			// but recovery does not, the button is enabled.
			return execFlag;
		}


    }
}
