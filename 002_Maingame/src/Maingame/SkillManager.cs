/*
 * Runs the player's active skill, leader skills and enemy skills, and keeps the actions that must
 * fire later in four timing lists: start, attack, defense and recover. Each entry point walks a
 * skill's "skill_action_list" and stamps each action dictionary with "now_turn" and "leader_flag".
 * It maps "execute_type" 0–3 to a timing and hands the action to SkillActionExecute, which
 * dispatches on "action_name" to BattleManager or PuzzleManager coroutines. Timed actions go
 * through SetSkillCondition, and ConditionSkillExecute replays a list when its phase comes. The
 * player field is set by OpenPopUp and read by ActiveSkillExecute and simple_damage, so the pop-up
 * has to open before the skill button runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Maingame {
	public class SkillManager : MonoBehaviour {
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

		private BattleManager battleManager;
		private PuzzleManager puzzleManager;
		private EffectManager effectManager;
		private SkillPopUp skillPopUp;
		private EnemySkillPopUp enemySkillPopUp;

		private Player player;

		/// <summary>
		/// Set on a skill-button press and cleared at the end of ActiveSkillExecute; while it is
		/// true, OpenPopUp does nothing.
		/// </summary>
		public bool skillRunning = false;

		/// <summary>
		/// The list copies made by the execute methods are shallow, so each entry here is the same
		/// dictionary object as in the skill data, and its "now_turn" counter is shared with it.
		/// </summary>
		private List<Dictionary<string, object>> skillConditionStart = new List<Dictionary<string, object>>();
		private List<Dictionary<string, object>> skillConditionAttack = new List<Dictionary<string, object>>();
		private List<Dictionary<string, object>> skillConditionDefense = new List<Dictionary<string, object>>();
		private List<Dictionary<string, object>> skillConditionRecover = new List<Dictionary<string, object>>();

		/// <summary>
		/// Cleared on a skill-button press and set again 1.5 seconds later by EnableSkillButton, so
		/// further presses in that window are ignored.
		/// </summary>
		private bool isEnableSkillButton = true;

		/// <summary>
		/// Resolves the components from the inspector-assigned objects; every other method uses
		/// these cached references.
		/// </summary>
		private void Awake() {
			skillPopUp = objSkillPopUp.GetComponent<SkillPopUp>();
			enemySkillPopUp = objEnemySkillPopUp.GetComponent<EnemySkillPopUp>();
			battleManager = objBattleManager.GetComponent<BattleManager>();
			puzzleManager = objPuzzleManager.GetComponent<PuzzleManager>();
			effectManager = objEffectManager.GetComponent<EffectManager>();
		}

		/// <summary>
		/// Opens only when no skill is running, the pop-up is closed, skill_id is above 0 and the
		/// cooldown NowSkillTurn is 0 or less. The execute button is enabled when at least one
		/// action passes its pre-check. It also records invoker as the player that later execution
		/// acts on.
		/// </summary>
		public void OpenPopUp(GameObject invoker) {
			if(!skillRunning && !skillPopUp.OpenFlag) {
				player = invoker.GetComponent<Player>();
				var hasSkillId = Convert.ToInt32(player.ActiveSkill["skill_id"]);
				if(hasSkillId > 0 && player.NowSkillTurn <= 0) {
					skillPopUp.SetText(player.ActiveSkill["skill_name"].ToString(), player.ActiveSkill["skill_expla"].ToString());
					var actionList = new List<System.Object>(player.ActiveSkill["skill_action_list"] as List<System.Object>);
					if(IsSkillExecutable(actionList)) {
						skillPopUp.EnableExecuteButton();
					} else {
						skillPopUp.DisableExecuteButton();
					}
					skillPopUp.Open();
				}
			}
		}

		/// <summary>
		/// True plays the ready and executable effects and attaches one SkillIcon clone, found by
		/// its clone name so a second call adds none. False plays the end effect and destroys that
		/// icon.
		/// </summary>
		public void DispPlayerSkillIcons(bool dispFlag, Player pl) {
			if(dispFlag) {
				var sendObject = new object[1];
				sendObject[0] = pl.gameObject;

				StartCoroutine(effectManager.Play("SkillReady", false, sendObject));
				StartCoroutine(effectManager.Play("SkillExecutable", false, sendObject));

				if(pl.transform.FindChild("SkillIcon(Clone)") == null) {
					GameObject skillIcon = Instantiate(objSkillIcon, pl.gameObject.transform.position, objSkillIcon.transform.rotation) as GameObject;
					skillIcon.transform.parent = pl.transform;
					skillIcon.GetComponent<TweenPosition>().PlayForward();
				}
			} else {
				var sendObject = new object[1];
				sendObject[0] = pl.gameObject;
				StartCoroutine(effectManager.Play("SkillEnd", false, sendObject));

				if(pl.transform.FindChild("SkillIcon(Clone)") != null) {
					Destroy(pl.transform.FindChild("SkillIcon(Clone)").gameObject);
				}
			}
		}

		/// <summary>
		/// The coroutines are started by name, so the strings have to match the method names
		/// exactly.
		/// </summary>
		public void ActiveSkillInvokeBySkillButton() {
			if(isEnableSkillButton) {
				isEnableSkillButton = false;
				skillRunning = true;
				skillPopUp.Close();
				StartCoroutine("ActiveSkillExecute");
				StartCoroutine("EnableSkillButton");
			}
		}

		private IEnumerator EnableSkillButton() {
			yield return new WaitForSeconds(1.5f);
			isEnableSkillButton = true;
		} 

		/// <summary>
		/// Plays the invoke effect at the player's position and waits for it, then hides the icons.
		/// It sets the cooldown to skill_turn and runs the actions in order, waiting for each one.
		/// If player is null, it only clears skillRunning.
		/// </summary>
		public IEnumerator ActiveSkillExecute() {
			if(player != null) {
				var skillAction = new List<System.Object>(player.ActiveSkill["skill_action_list"] as List<System.Object>);
				if(skillAction != null) {
					var sendObject = new object[1];
					sendObject[0] = player.transform.position;
					yield return StartCoroutine(effectManager.Play("SkillInvoke", false, sendObject));

					DispPlayerSkillIcons(false, player);

					player.NowSkillTurn = Convert.ToInt32(player.ActiveSkill["skill_turn"]);
					skillPopUp.Close();
				}
				foreach(var action in skillAction) {
					var actionElement = (Dictionary<string, object>)action;
					// On every use now_turn is reset to enable_turn. For example, with enable_turn
					// 3 an attack action runs once here and drops to 2, then stays registered for
					// later attack phases until it reaches 0.
					var enableTurn = Convert.ToInt32(actionElement["enable_turn"]);
					
					if(!actionElement.ContainsKey("now_turn")) {
						actionElement.Add("now_turn", enableTurn);
						actionElement.Add("leader_flag", false);
					} else {
						actionElement["now_turn"] = enableTurn;
					}
					
					string actionType = string.Empty;
					// Any execute_type other than 0–3 leaves actionType empty, and that action is
					// skipped.
					var executeType = Convert.ToInt32(actionElement["execute_type"]);
					switch(executeType) {
						case 0 :
							actionType = "once";
							break;
						case 1 :
							actionType = "start";
							break;
						case 2 :
							actionType = "attack";
							break;
						case 3 :
							actionType = "defense";
							break;
					}

					if(actionType != string.Empty) {
						yield return StartCoroutine(SkillActionExecute(actionElement, actionType));
					}
				}
			}

			skillRunning = false;
			yield return null;
		}


		/// <summary>
		/// Leader actions get now_turn 999 and leader_flag true, only when the keys are absent, so
		/// SkillActionExecute never counts them down. Type 0 runs now if its condition passes.
		/// Types 1–3 are only registered for their timing and do not run here.
		/// </summary>
		public IEnumerator LeaderSkillExecute(Dictionary<string, object> skillList)
		{
			var skillAction = new List<System.Object>(skillList["skill_action_list"] as List<System.Object>);
			foreach(var action in skillAction) {
				var actionElement = (Dictionary<string, object>)action;
				if(!actionElement.ContainsKey("now_turn")) {
					actionElement.Add("now_turn", 999);	//リーダースキルは、ターン数無制限として999を
				}
				if(!actionElement.ContainsKey("leader_flag")) {
					actionElement.Add("leader_flag", true);
				}
				var executeType = Convert.ToInt32(actionElement["execute_type"]);
				switch(executeType) {
					case 0 : //一度きり
				 		//発動条件チェックOKなら
						if(CheckCondition(actionElement)) {
							yield return StartCoroutine(SkillActionExecute(actionElement, "once"));
						}
						break;
					case 1 :
						SetSkillCondition(actionElement, "start");
						break;
					case 2 :
						SetSkillCondition(actionElement, "attack");
						break;
					case 3 :
						SetSkillCondition(actionElement, "defense");
						break;
				}
			}
			yield return null;
		}


		/// <summary>
		/// Resets now_turn the same way as the player path. Only actions whose condition passes
		/// run. The enemy pop-up shows the skill name and is opened only if closed.
		/// battleManager.enemySkillInvoked is set after each executed action.
		/// </summary>
		public IEnumerator EnemySkillExecute(Dictionary<string, object> skillList)
		{
			var skillName = (string)skillList["skill_name"];

			var actionList = new List<System.Object>(skillList["skill_action_list"] as List<System.Object>);
			foreach(var action in actionList) {
				var actionElement = (Dictionary<string, object>)action;
				var enableTurn = Convert.ToInt32(actionElement["enable_turn"]);
				if(!actionElement.ContainsKey("now_turn")) {
					actionElement.Add("now_turn", enableTurn);
					actionElement.Add("leader_flag", false);
				} else {
					actionElement["now_turn"] = enableTurn;
				}

				//発動条件チェックOKなら
				if(CheckCondition(actionElement)) {
					enemySkillPopUp.SetText(skillName);
					if(!enemySkillPopUp.OpenFlag) {
						enemySkillPopUp.Open();
					}
					string actionType = string.Empty;
					var executeType = Convert.ToInt32(actionElement["execute_type"]);
					switch(executeType) {
						case 0 : //一度きり
							actionType = "once";
							break;
						case 1 :
							actionType = "start";
							break;
						case 2 :
							actionType = "attack";
							break;
						case 3 :
							actionType = "defense";
							break;
					}

					if(actionType != string.Empty) {
						yield return StartCoroutine(SkillActionExecute(actionElement, actionType));
						battleManager.enemySkillInvoked = true;
					}
				}
			}
			yield return null;
		}

		//条件チェックメソッド。
		//引数:ある一つのスキルアクション
		//返り値:条件を満たしているかどうか
		private bool CheckCondition(Dictionary<string, object> action) {
			// An empty condition always passes. probability, star_count and vanish_count are
			// decided by BattleManager, and every other string returns false.
			bool isExecutable = false;

			var condition = (string)action["condition"];
			switch(condition) {
				case "" :
					isExecutable = true;
					break;

				case "hp_over_percent" : //パーセント以上の体力のとき
					break;
				case "hp_under_percent" : //パーセント以下の時
					break;
				case "combo_element_specified" : //指定コンボ揃っているか
					break;

				case "combo_element_count" : //指定コンボ以上繋がっているか
					break;

				case "combo_count" : //ｎ以上同時消し
					break;

				case "probability" : //確率　ｐ％
					isExecutable = battleManager.SkillCheckProbability(action);
					break;

				case "star_count" :    //starの個数条件
					isExecutable = battleManager.SkillCheckStarCount(action);
					break;

				case "vanish_count" : //消えた数条件
					isExecutable = battleManager.SkillCheckVanishCount(action);
					break;
			}
			return isExecutable;
		}

		/// <summary>
		/// Does nothing once now_turn is 0 or less. A non-leader action loses one turn after it
		/// runs, for example 2 becomes 1. A timing other than "once" registers the action back into
		/// that timing's list.
		/// </summary>
		private IEnumerator SkillActionExecute(Dictionary<string, object> action, string callTiming) {
			var nowTurn = Convert.ToInt32(action["now_turn"]);
			if(nowTurn <= 0) {
				yield break;
			}
			var leaderFlag = (bool)action["leader_flag"];

			switch(action["action_name"] as string) {
				case "attack_param_up" :
					yield return StartCoroutine(battleManager.SkillAttackParamUp(action));
					break;
				case "hp_param_up" :
					yield return StartCoroutine(battleManager.SkillHpParamUp(action));
					break;
				case "recover_param_up" :
					yield return StartCoroutine(battleManager.SkillRecoverParamUp(action));
					break;
				case "reduce_damage_percent" :
					yield return StartCoroutine(battleManager.SkillReduceDamagePercent(action));
					break;
				case "star_attack_param_up" :
					yield return StartCoroutine(battleManager.SkillStarAttackParamUp(action));
					break;    
				case "drop_vanish_recover" :
					yield return StartCoroutine(battleManager.SkillDropVanishRecover(action));
					break;
				case "simple_damage" :
					yield return StartCoroutine(battleManager.SkillSimpleDamage(player, action));
					break;
				case "recovery" :
					yield return StartCoroutine(battleManager.SkillRecoverHp(action));
					break;
				case "turn_delay" :
					yield return StartCoroutine(battleManager.SkillTurnDelay(action));
					break;
				case "condition_poison" :
					yield return StartCoroutine(battleManager.SkillConditionPoison(action));
					break;
				case "panel_change" :
					yield return StartCoroutine(puzzleManager.PanelChange(action));
					break;
				case "panel_grow" :
					yield return StartCoroutine(puzzleManager.ChangePanelPointByColor(action));
					break;
				case "panel_time" :
					yield return StartCoroutine(puzzleManager.TimeUpdate(action));
					break;
				case "panel_time_fix" :
					yield return StartCoroutine(puzzleManager.TimeUpdateFix(action));
					break;
				case "panel_next_color_fixation" :
					yield return StartCoroutine(puzzleManager.panelNextColorControl(action));
					break;
				case "panel_next_up" :
					yield return StartCoroutine(puzzleManager.panelNextNumControl(action));
					break;
				case "panel_reset" :
					yield return StartCoroutine(puzzleManager.PuzzleReset(action));
					break;
			}

			if(!leaderFlag) {
				var afterTurn = nowTurn - 1;
				action["now_turn"] = afterTurn;
			}

			// ConditionSkillExecute passes "once", so this re-registration is skipped while that
			// list is being enumerated. Replacing or adding an entry during the foreach would make
			// the enumerator throw.
			if(callTiming != "once") {
				SetSkillCondition(action, callTiming);
			}
		}

		/// <summary>
		/// An unknown timing or a null action changes nothing. An action whose action_name matches
		/// registered entries replaces them unless either side is a leader action. If nothing was
		/// replaced, it is appended, so a leader action is always appended.
		/// </summary>
		public void SetSkillCondition(Dictionary<string, object> action, string callTiming) {
			List<Dictionary<string, object>> targetSkillCondition = null;
			switch(callTiming) {
				case "start" :
					targetSkillCondition = skillConditionStart;
					break;
				case "attack" :
					targetSkillCondition = skillConditionAttack;
					break;
				case "defense" :
					targetSkillCondition = skillConditionDefense;
					break;
				case "recover" :
					targetSkillCondition = skillConditionRecover;
					break;
			}
			if((targetSkillCondition != null) && (action != null)) {
				var getActionName = (string)action["action_name"];
				var countFlg = false;	//上書き済みフラグ
				for(var i = 0; i < targetSkillCondition.Count; i++) {
					var ms = targetSkillCondition[i];
					if(getActionName == (string)ms["action_name"]) { //同名スキルが登録済みなら
						//どちらかがリーダースキルなら上書きしない
						if((bool)action["leader_flag"] || (bool)ms["leader_flag"]) {
							continue;
						}
						//既にあるものに上書き
						targetSkillCondition[i] = action;
						countFlg = true;
					}
				}
				if(!countFlg) {
					//発動条件リストに追加
					targetSkillCondition.Add(action);
				}
			}
		}

		/// <summary>
		/// Returns the stored list itself, not a copy, or null for an unknown timing; changes made
		/// by callers change the manager's state.
		/// </summary>
		public List<Dictionary<string, object>> GetSkillCondition(string callTiming) {
			List<Dictionary<string, object>> targetSkillCondition = null;
			switch(callTiming) {
				case "start" :
					targetSkillCondition = skillConditionStart;
					break;
				case "attack" :
					targetSkillCondition = skillConditionAttack;
					break;
				case "defense" :
					targetSkillCondition = skillConditionDefense;
					break;
				case "recover" :
					targetSkillCondition = skillConditionRecover;
					break;
			}
			return targetSkillCondition;
		}

		/// <summary>
		/// Runs each registered action whose condition passes, one after another. An unknown timing
		/// yields nothing.
		/// </summary>
		public IEnumerator ConditionSkillExecute(string callTiming) {
			var conditionList = GetSkillCondition(callTiming);
			if(conditionList != null) {
				foreach(var action in conditionList) {
					if(CheckCondition(action)) {
						yield return StartCoroutine(SkillActionExecute(action, "once"));
					}
				}
			}
		}

		//プレイヤーのスキル　チェック用メソッド
		//引数：アクションのリスト
		//返り値：該当リストにあるどれか一つのアクション実行が可能かどうか
		private bool IsSkillExecutable(List<System.Object> actionList) {
			// The flag is overwritten for each action and the loop stops at the first true, so the
			// result is true if any check passes. Names without a check leave it false, and an
			// empty list gives false. panel_time_fix shares the panel_time check.
			bool execFlag = false;
		    foreach(var action in actionList) {
				var act = (Dictionary<string, object>)action;
		        switch(act["action_name"] as string) {
		            case "simple_damage" :
		                execFlag = battleManager.SkillSimpleDamageCheck();
		                break;
		            case "recovery" :
		                execFlag = battleManager.SkillRecoverHpCheck();
		                break;
		            case "turn_delay" :
		                execFlag = battleManager.SkillTurnDelayCheck();
		                break;
		            case "condition_poison" :
		                execFlag = battleManager.SkillConditionPoisonCheck();
		                break;
		            case "panel_change" :
		                execFlag = puzzleManager.PanelChangeCheck(act);
		                break;
		            case "panel_grow" :
		                execFlag = puzzleManager.ChangePanelPointByColorCheck(act);
		                break;
		            case "panel_time" :
		                execFlag = puzzleManager.TimeUpdateCheck(act);
		                break;
		            case "panel_time_fix" :
		                execFlag = puzzleManager.TimeUpdateCheck(act);
		                break;
		            case "panel_next_color_fixation" :
		                execFlag = puzzleManager.panelNextColorControlCheck(act);
		                break;
		            case "panel_next_up" :
		                execFlag = puzzleManager.panelNextNumControlCheck(act);
		                break;
		            case "panel_reset" :
		                execFlag = puzzleManager.PuzzleResetCheck(act);
		                break;
		        }
		        if(execFlag == true) {
		            break;
		        }
		    }
			return execFlag;
		}

		//保存用に、指定タイミングの条件アクションのリストを返す。
		//リーダースキルは除外する。
		public List<System.Object> GetSkillConditionSaveParam(string type) {
			// Entries with no leader_flag key are kept. The list returned is new, but it holds the
			// same dictionaries.
			var returnList = new List<object>();
			List<Dictionary<string, object>> targetSkillList = null;
			switch(type) {
				case "start" :
					targetSkillList = skillConditionStart;
					break;
				case "attack" :
					targetSkillList = skillConditionAttack;
					break;
				case "defense" :
					targetSkillList = skillConditionDefense;
					break;
				case "recover" :
					targetSkillList = skillConditionRecover;
					break;
			}
			foreach(var item in targetSkillList) {
				if(item.ContainsKey("leader_flag") && (bool)item["leader_flag"]) {
					continue;
				}
				returnList.Add(item);
			}
			return returnList;
		}
		/// <summary>
		/// Stores setData itself as the list and ignores an unknown type. Since saved lists exclude
		/// leader actions, a restored list holds none until they are registered again.
		/// </summary>
		public void SetSkillConditionSaveParam(string type, List<Dictionary<string, object>> setData) {
			switch(type) {
				case "start" :
					skillConditionStart = setData;
					break;
				case "attack" :
					skillConditionAttack = setData;
					break;
				case "defense" :
					skillConditionDefense = setData;
					break;
				case "recover" :
					skillConditionRecover = setData;
					break;
			}
		}
	}
}
