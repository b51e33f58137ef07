using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Maingame
{
	/// <summary>
	/// バトル管理. Holds the party (Player) and the enemies of the current area (Enemy), the
	/// party HP, the drops, and runs the player attack after each puzzle, the enemy turns and the
	/// battle side of the skills that SkillManager calls.
	/// </summary>
	public class BattleManager : MonoBehaviour
	{
		// キャラ配置
		private const float PLAYER_POS_X_BASE = -2.675f;
		private const float PLAYER_POS_X_WIDTH = 1.07f;
		private const float PLAYER_POS_Y = 1.5f;
		private const float ENEMY_POS_X_WIDTH = 1.8f;

		// 中断保存キー
		internal const string SAVE_KEY_SKILL_TURN = "now_skill_turn";
		private const string SAVE_KEY_TEAM_HP = "team_now_hp";

		// スキルダメージの強さ（エフェクト用）
		private const int SKILL_DAMAGE_MIDDLE = 500;
		private const int SKILL_DAMAGE_LARGE = 2000;

		[SerializeField] private GameObject objPlayer;			// Player プレハブ
		[SerializeField] private GameObject objEnemy;			// Enemy プレハブ
		[SerializeField] private GameObject objNumberText;		// ダメージ数字プレハブ
		[SerializeField] private GameObject objLockOn;			// ロックオンマーク
		[SerializeField] private GameObject objEffectManager;
		[SerializeField] private GameObject objSkillManager;
		[SerializeField] private GameObject objPlayerHpGauge;
		[SerializeField] private UILabel dropItemLabel;
		[SerializeField] private UILabel moneyLabel;

		private EffectManager effectManager;
		private SkillManager skillManager;
		private PlayerHpGauge playerHpGauge;

		public int PlayerHp;
		public bool setEndPlayerParam = false;
		public bool enemySkillInvoked = false;

		private int maxHp;
		private Dictionary<int, Dictionary<string, object>> playerData;
		private Dictionary<int, Player> players = new Dictionary<int, Player>();
		private Dictionary<int, Dictionary<int, Dictionary<string, object>>> enemyData;
		private List<Enemy> enemies = new List<Enemy>();
		private Enemy lockOnEnemy;
		private Enemy actingEnemy;		// スキル実行中の敵
		private int itemDropNum;
		private int moneyNum;
		private bool playerAttackEnd = true;
		private bool enemyAttackEnd = true;

		// 今ターンのパズル結果
		private int vanishCount;
		private int starCount;

		// スキル倍率（リーダーの一度きりは永続、それ以外は今ターンのみ）
		private float[] turnAttackRate = new float[]{1f, 1f, 1f, 1f, 1f, 1f};
		private float turnRecoverRate = 1f;
		private float starAttackRate;
		private float turnStarAttackRate;
		private float dropVanishRecoverRate;
		private float turnDropVanishRecoverRate;
		private float reduceDamageRate;
		private float turnReduceDamageRate;

		private void Awake()
		{
			effectManager = objEffectManager.GetComponent<EffectManager>();
			skillManager = objSkillManager.GetComponent<SkillManager>();
			playerHpGauge = objPlayerHpGauge.GetComponent<PlayerHpGauge>();
			objLockOn.SetActive(false);
		}

		#region 初期化
		/// <summary>
		/// 敵データ（エリア番号 → 敵番号 → 敵）.
		/// </summary>
		public bool SetEnemyParam(Dictionary<int, Dictionary<int, Dictionary<string, object>>> areaEnemyData)
		{
			enemyData = areaEnemyData;
			return enemyData != null;
		}

		/// <summary>
		/// Creates the living enemies of the area in a row, replacing the previous area's; false
		/// when the area has no enemy data.
		/// </summary>
		public bool MakeEnemy(int areaId)
		{
			foreach (Enemy enemy in enemies) {
				if (enemy.Hp > 0) {
					Destroy(enemy.gameObject);
				}
			}
			enemies.Clear();
			ReleaseLockOn();

			if (!enemyData.ContainsKey(areaId)) {
				return false;
			}

			List<Dictionary<string, object>> alive = new List<Dictionary<string, object>>();
			foreach (KeyValuePair<int, Dictionary<string, object>> data in enemyData[areaId]) {
				object nowHp;
				if (!data.Value.TryGetValue("now_hp", out nowHp) || Convert.ToInt32(nowHp) > 0) {
					alive.Add(data.Value);
				}
			}

			for (int i = 0; i < alive.Count; i++) {
				float x = (i - (alive.Count - 1) / 2f) * ENEMY_POS_X_WIDTH;
				Vector3 pos = new Vector3(x, GameCommonConf.ENEMY_POS_BASE, GameCommonConf.POS_Z_BATTLE_ENEMY);
				GameObject obj = Instantiate(objEnemy, pos, objEnemy.transform.rotation) as GameObject;
				Enemy enemy = obj.GetComponent<Enemy>();
				enemy.Init(this, objNumberText, alive[i]);
				enemies.Add(enemy);
			}
			return true;
		}

		/// <summary>
		/// Places the party by each entry's "position", then runs the leader skills of the entries
		/// that carry one (the leader and the supporter) and sets the party HP, restored from the
		/// save data when resuming. setEndPlayerParam is raised at the end.
		/// </summary>
		public IEnumerator SetPlayerParam(Dictionary<int, Dictionary<string, object>> playerData)
		{
			this.playerData = playerData;
			int savedHp = -1;
			foreach (KeyValuePair<int, Dictionary<string, object>> data in playerData) {
				int position = Convert.ToInt32(data.Value["position"]);
				Vector3 pos = new Vector3(PLAYER_POS_X_BASE + PLAYER_POS_X_WIDTH * position, PLAYER_POS_Y, GameCommonConf.POS_Z_BATTLE_PLAYER);
				GameObject obj = Instantiate(objPlayer, pos, objPlayer.transform.rotation) as GameObject;
				Player player = obj.GetComponent<Player>();
				player.Init(data.Value);
				players.Add(data.Key, player);

				object hp;
				if (data.Value.TryGetValue(SAVE_KEY_TEAM_HP, out hp)) {
					savedHp = Convert.ToInt32(hp);
				}
			}

			// QuestManager.Start sets the saved condition skill lists after starting this; wait a
			// frame so the leader skills are registered into those lists, not into replaced ones.
			yield return null;

			foreach (Player player in players.Values) {
				if (player.LeaderSkill != null && Convert.ToInt32(player.LeaderSkill["skill_id"]) > 0) {
					yield return StartCoroutine(skillManager.LeaderSkillExecute(player.LeaderSkill));
				}
			}

			maxHp = TotalHp();
			PlayerHp = savedHp >= 0 ? savedHp : maxHp;
			setEndPlayerParam = true;
		}

		/// <summary>
		/// Shows the party: effects per element, the HP gauge, the ready skills and the drops.
		/// </summary>
		public void MakePlayer()
		{
			effectManager.Init(players);
			playerHpGauge.Init(maxHp, PlayerHp);
			foreach (Player player in players.Values) {
				if (HasActiveSkill(player) && player.NowSkillTurn <= 0) {
					skillManager.DispPlayerSkillIcons(true, player);
				}
			}
			UpdateDropLabel();
		}
		#endregion

		#region 状態
		public bool CheckEnemyExist()
		{
			return AliveEnemies().Count > 0;
		}

		/// <summary>
		/// True when a living enemy's countdown has reached 0.
		/// </summary>
		public bool CheckEnemyTurnCount()
		{
			foreach (Enemy enemy in enemies) {
				if (enemy.Hp > 0 && enemy.NowTurn <= 0) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Counts n turns off every living enemy's countdown.
		/// </summary>
		public void AddEnemyTurnCount(int n)
		{
			foreach (Enemy enemy in enemies) {
				if (enemy.Hp > 0) {
					enemy.NowTurn -= n;
					enemy.UpdateTurnText();
				}
			}
		}

		/// <summary>
		/// Touching an enemy locks the single attacks on it; touching it again releases the lock.
		/// </summary>
		public void EnemyLockOn(GameObject enemy)
		{
			Enemy target = enemy.GetComponent<Enemy>();
			if (target == null || target.Hp <= 0) {
				return;
			}
			if (lockOnEnemy == target) {
				ReleaseLockOn();
			} else {
				lockOnEnemy = target;
				objLockOn.transform.position = new Vector3(target.transform.position.x, GameCommonConf.LOCK_ON_DISP_POS_Y, GameCommonConf.LOCK_ON_DISP_POS_Z);
				objLockOn.SetActive(true);
			}
		}

		private void ReleaseLockOn()
		{
			lockOnEnemy = null;
			objLockOn.SetActive(false);
		}

		/// <summary>
		/// 敵が倒れた時（Enemy から）: money and item drops.
		/// </summary>
		public void EnemyDead(Enemy enemy)
		{
			moneyNum += enemy.DropMoney;
			if (enemy.DropItem > 0) {
				itemDropNum++;
			}
			UpdateDropLabel();
			StartCoroutine(effectManager.Play("DropMoney", false, new object[]{enemy.transform.position}));
			if (lockOnEnemy == enemy) {
				ReleaseLockOn();
			}
		}

		private void UpdateDropLabel()
		{
			dropItemLabel.text = itemDropNum.ToString();
			moneyLabel.text = moneyNum.ToString();
		}

		/// <summary>
		/// コンティニュー: the party comes back with full HP.
		/// </summary>
		public void BattleContinue()
		{
			PlayerHp = maxHp;
			playerHpGauge.SetHp(PlayerHp);
		}
		#endregion

		#region 中断保存
		public Dictionary<int, Dictionary<string, object>> GetPlayerSaveParam()
		{
			foreach (KeyValuePair<int, Player> player in players) {
				playerData[player.Key][SAVE_KEY_SKILL_TURN] = player.Value.NowSkillTurn;
				playerData[player.Key][SAVE_KEY_TEAM_HP] = PlayerHp;
			}
			return playerData;
		}

		public Dictionary<int, Dictionary<int, Dictionary<string, object>>> GetEnemySaveParam()
		{
			foreach (Enemy enemy in enemies) {
				enemy.WriteSaveData();
			}
			return enemyData;
		}

		public object GetItemDropNum()
		{
			return itemDropNum;
		}

		public object GetMoneyNum()
		{
			return moneyNum;
		}

		public void SetItemDropNum(int num)
		{
			itemDropNum = num;
		}

		public void SetMoneyNum(int money)
		{
			moneyNum = money;
		}
		#endregion

		#region 計算
		/// <summary>
		/// Rate from a table keyed BASE to MAX; below BASE it is 0, above MAX each step adds overAdd.
		/// </summary>
		private static float GetTableRate(Dictionary<int, float> list, int baseIndex, int maxIndex, float overAdd, int num)
		{
			if (num < baseIndex) {
				return 0f;
			}
			if (num > maxIndex) {
				return list[maxIndex] + (num - maxIndex) * overAdd;
			}
			return list[num];
		}

		private static float GetDropRate(int point)
		{
			return GetTableRate(GameCommonConf.DROP_RATE_LIST, GameCommonConf.DROP_RATE_BASE_INDEX, GameCommonConf.DROP_RATE_MAX_INDEX, GameCommonConf.DROP_OVER_ADD_RATE, point);
		}

		/// <summary>
		/// 属性相性: fire beats tree, tree beats water, water beats fire, light and dark beat each
		/// other.
		/// </summary>
		public static float GetElementRate(int attackElement, int defenceElement)
		{
			ElementType atk = (ElementType)attackElement;
			ElementType def = (ElementType)defenceElement;
			if ((atk == ElementType.Fire && def == ElementType.Tree) || (atk == ElementType.Tree && def == ElementType.Water)
			    || (atk == ElementType.Water && def == ElementType.Fire)
			    || (atk == ElementType.Thunder && def == ElementType.Dark) || (atk == ElementType.Dark && def == ElementType.Thunder)) {
				return GameCommonConf.ELEMENT_ADVANTAGE_RATE;
			}
			if ((atk == ElementType.Tree && def == ElementType.Fire) || (atk == ElementType.Water && def == ElementType.Tree)
			    || (atk == ElementType.Fire && def == ElementType.Water)) {
				return GameCommonConf.ELEMENT_DIS_ADVANTAGE_RATE;
			}
			return 1f;
		}

		/// <summary>
		/// Damage to one enemy: element rate, its defence, then its damage cut; at least 1.
		/// </summary>
		private static int CalcDamage(int attack, int element, Enemy enemy)
		{
			int damage = (int)(attack * GetElementRate(element, enemy.Element)) - enemy.Defence;
			return Mathf.Max(1, (int)(damage * (1f - enemy.ReduceDamageRate)));
		}

		private int TotalHp()
		{
			int hp = 0;
			foreach (Player player in players.Values) {
				hp += player.Hp;
			}
			return hp;
		}

		private int TotalRecovery()
		{
			int recovery = 0;
			foreach (Player player in players.Values) {
				recovery += player.Recovery;
			}
			return recovery;
		}

		private static bool HasActiveSkill(Player player)
		{
			return Convert.ToInt32(player.ActiveSkill["skill_id"]) > 0;
		}

		/// <summary>
		/// For each player whose main or sub element matches a vanished panel (with a rate above 0),
		/// the first such panel: attack, rate (drop rate of its points), element, main_flag, pos.
		/// </summary>
		public Dictionary<int, Dictionary<string, object>> GetFirstActionData(Dictionary<int, Dictionary<string, int>> comboData)
		{
			Dictionary<int, Dictionary<string, object>> result = new Dictionary<int, Dictionary<string, object>>();
			foreach (KeyValuePair<int, Player> player in players) {
				foreach (Dictionary<string, int> combo in comboData.Values) {
					int element = combo["element"];
					float rate = GetDropRate(combo["point"]);
					bool mainFlag = player.Value.ElementMain == element;
					if (rate <= 0f || (!mainFlag && player.Value.ElementSub != element)) {
						continue;
					}
					Dictionary<string, object> data = new Dictionary<string, object>();
					data.Add("attack", player.Value.Attack);
					data.Add("rate", rate);
					data.Add("element", element);
					data.Add("main_flag", mainFlag);
					data.Add("pos", player.Value.transform.position);
					result.Add(player.Key, data);
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Combo rate of the whole puzzle, times this turn's attack-up for the element and the star
		/// attack-up for each star panel vanished.
		/// </summary>
		public float GetScaleUpRate(Dictionary<int, Dictionary<string, int>> comboData, int element)
		{
			float rate = GetTableRate(GameCommonConf.COMBO_RATE_LIST, GameCommonConf.COMBO_RATE_BASE_INDEX, GameCommonConf.COMBO_RATE_MAX_INDEX, GameCommonConf.COMBO_OVER_ADD_RATE, comboData.Count);
			int stars = 0;
			foreach (Dictionary<string, int> combo in comboData.Values) {
				stars += combo["star"];
			}
			return rate * turnAttackRate[element] * (1f + (starAttackRate + turnStarAttackRate) * stars);
		}
		#endregion

		#region プレイヤー攻撃
		public void PlayerAttackStart(Dictionary<int, Dictionary<string, int>> comboData)
		{
			playerAttackEnd = false;
			StartCoroutine(PlayerAttackExec(comboData));
		}

		public bool PlayerAttackEnd()
		{
			return playerAttackEnd;
		}

		/// <summary>
		/// Attack skills, the attack numbers per vanished panel and their combo scale-up, recovery
		/// from heart panels, one attack per player (on all enemies when a star panel of its element
		/// vanished), poison, then the skill turns count down.
		/// </summary>
		private IEnumerator PlayerAttackExec(Dictionary<int, Dictionary<string, int>> comboData)
		{
			vanishCount = comboData.Count;
			starCount = 0;
			foreach (Dictionary<string, int> combo in comboData.Values) {
				starCount += combo["star"];
			}
			AreaManager.ShakeEnablePlayerAttack = true;

			yield return StartCoroutine(skillManager.ConditionSkillExecute(GameCommonConf.SAVE_DATA_SKILL_CONDITION_ATTACK));

			// 攻撃力表示（EffectAttackText と同じ計算）
			Dictionary<int, int> attacks = new Dictionary<int, int>();
			Dictionary<int, int> elements = new Dictionary<int, int>();
			List<int> comboKeys = new List<int>(comboData.Keys);
			comboKeys.Sort();
			foreach (int key in comboKeys) {
				Dictionary<int, Dictionary<string, int>> one = new Dictionary<int, Dictionary<string, int>>();
				one.Add(key, comboData[key]);
				Dictionary<int, Dictionary<string, object>> actions = GetFirstActionData(one);
				foreach (KeyValuePair<int, Dictionary<string, object>> action in actions) {
					float atk = (int)action.Value["attack"] * (float)action.Value["rate"];
					if (attacks.ContainsKey(action.Key)) {
						attacks[action.Key] += (int)Mathf.Floor(atk);
					} else {
						attacks.Add(action.Key, (int)Mathf.Ceil(atk));
						elements.Add(action.Key, (int)action.Value["element"]);
					}
				}
				if (actions.Count > 0) {
					yield return StartCoroutine(effectManager.PlayerFirstAction(one));
					yield return new WaitForSeconds(GameCommonConf.PLAYER_ATTACK_WAIT);
				}
			}
			if (attacks.Count > 0) {
				yield return StartCoroutine(effectManager.FirstActionScaleUp(comboData));
			}

			// 回復
			int heal = 0;
			foreach (Dictionary<string, int> combo in comboData.Values) {
				if (combo["element"] == GameCommonConf.RECOVERY) {
					heal += (int)(TotalRecovery() * turnRecoverRate * GetTableRate(GameCommonConf.RECOVER_RATE_LIST, GameCommonConf.RECOVER_RATE_BASE_INDEX, GameCommonConf.RECOVER_RATE_MAX_INDEX, GameCommonConf.RECOVER_OVER_ADD_RATE, combo["point"]));
				}
			}
			heal += (int)(TotalRecovery() * (dropVanishRecoverRate + turnDropVanishRecoverRate) * vanishCount);
			if (heal > 0) {
				Heal(heal);
				yield return StartCoroutine(skillManager.ConditionSkillExecute(GameCommonConf.SAVE_DATA_SKILL_CONDITION_RECOVER));
			}

			// 攻撃（位置順）
			Dictionary<Enemy, int> reserved = new Dictionary<Enemy, int>();
			foreach (KeyValuePair<int, Player> player in SortedPlayers()) {
				if (!attacks.ContainsKey(player.Key)) {
					continue;
				}
				int element = elements[player.Key];
				int attack = (int)(attacks[player.Key] * GetScaleUpRate(comboData, element));
				bool whole = false;
				foreach (Dictionary<string, int> combo in comboData.Values) {
					if (combo["element"] == element && combo["star"] > 0) {
						whole = true;
					}
				}

				List<Enemy> targets = new List<Enemy>();
				foreach (Enemy enemy in enemies) {
					if (enemy.Hp - ReservedDamage(reserved, enemy) > 0) {
						targets.Add(enemy);
					}
				}
				if (targets.Count == 0) {
					break;
				}

				if (whole) {
					List<object[]> list = new List<object[]>();
					foreach (Enemy enemy in targets) {
						int damage = CalcDamage(attack, element, enemy);
						reserved[enemy] = ReservedDamage(reserved, enemy) + damage;
						list.Add(new object[]{enemy, damage, element});
					}
					StartCoroutine(effectManager.Play("WholeAttack", true, new object[]{true, player.Value, list}));
				} else {
					Enemy target = targets.Contains(lockOnEnemy) ? lockOnEnemy : targets[0];
					int damage = CalcDamage(attack, element, target);
					reserved[target] = ReservedDamage(reserved, target) + damage;
					StartCoroutine(effectManager.Play("SimpleAttack", true, new object[]{false, player.Value, target, damage, element}));
				}
				AreaManager.ViewShakeByPlayerAttack(0.1f, 0.3f);
				yield return new WaitForSeconds(GameCommonConf.PLAYER_ATTACK_WAIT);
			}
			if (reserved.Count > 0) {
				// 攻撃エフェクトの到着待ち
				yield return new WaitForSeconds(0.6f);
			}

			// 毒（攻撃終了時）
			List<Enemy> poisoned = AliveEnemies().FindAll(e => e.PoisonTurn > 0);
			if (poisoned.Count > 0) {
				yield return StartCoroutine(effectManager.Play("SkillWholePoison", false, new object[]{new Vector3(0f, GameCommonConf.EFFECT_EMIT_CENTER_POS_Y, GameCommonConf.POS_Z_BATTLE_EFFECT)}));
				foreach (Enemy enemy in poisoned) {
					enemy.Damage(enemy.PoisonDamage, 0);
					enemy.PoisonTurn--;
				}
			}

			// スキルターン
			foreach (Player player in players.Values) {
				if (player.NowSkillTurn > 0) {
					player.NowSkillTurn--;
					if (player.NowSkillTurn <= 0 && HasActiveSkill(player)) {
						skillManager.DispPlayerSkillIcons(true, player);
					}
				}
			}

			for (int i = 0; i < turnAttackRate.Length; i++) {
				turnAttackRate[i] = 1f;
			}
			turnRecoverRate = 1f;
			turnStarAttackRate = 0f;
			turnDropVanishRecoverRate = 0f;
			playerAttackEnd = true;
		}

		private static int ReservedDamage(Dictionary<Enemy, int> reserved, Enemy enemy)
		{
			int damage;
			return reserved.TryGetValue(enemy, out damage) ? damage : 0;
		}

		private List<KeyValuePair<int, Player>> SortedPlayers()
		{
			List<KeyValuePair<int, Player>> list = new List<KeyValuePair<int, Player>>(players);
			list.Sort((a, b) => a.Value.Position.CompareTo(b.Value.Position));
			return list;
		}

		private void Heal(int heal)
		{
			PlayerHp = Mathf.Min(maxHp, PlayerHp + heal);
			playerHpGauge.SetHp(PlayerHp);
		}
		#endregion

		#region 敵攻撃
		public void EnemyAttackStart()
		{
			enemyAttackEnd = false;
			StartCoroutine(EnemyAttackExec());
		}

		public bool EnemyAttackEnd()
		{
			return enemyAttackEnd;
		}

		/// <summary>
		/// Defense skills, then each enemy whose countdown ran out tries its skills in order (each
		/// with its skill_exec_per percent; one that runs an action is the turn's action) or attacks,
		/// and starts its countdown again.
		/// </summary>
		private IEnumerator EnemyAttackExec()
		{
			yield return StartCoroutine(skillManager.ConditionSkillExecute(GameCommonConf.SAVE_DATA_SKILL_CONDITION_DEFENSE));

			foreach (Enemy enemy in enemies) {
				if (enemy.Hp <= 0 || enemy.NowTurn > 0) {
					continue;
				}
				enemySkillInvoked = false;
				actingEnemy = enemy;
				foreach (Dictionary<string, object> skill in enemy.Skills) {
					if (UnityEngine.Random.Range(0, 100) < Convert.ToInt32(skill[DefsJson_Gacha.JSON_KEY_MAINGAME_ENEMY_SKILL_EXEC_PER])) {
						yield return StartCoroutine(skillManager.EnemySkillExecute(skill));
						if (enemySkillInvoked) {
							yield return new WaitForSeconds(GameCommonConf.ENEMY_SKILL_WAIT);
							break;
						}
					}
				}
				actingEnemy = null;
				if (!enemySkillInvoked) {
					enemy.AttackAction();
					yield return new WaitForSeconds(GameCommonConf.ENEMY_ATTACK_ACTION_TIME);
					DamagePlayer(enemy.Attack);
					yield return new WaitForSeconds(GameCommonConf.ENEMY_ATTACK_WAIT);
				}
				enemy.NowTurn = enemy.AttackTurn;
				enemy.UpdateTurnText();
				if (PlayerHp <= 0) {
					break;
				}
			}

			turnReduceDamageRate = 0f;
			enemyAttackEnd = true;
		}

		private void DamagePlayer(int attack)
		{
			int damage = (int)(attack * Math.Max(0f, 1f - reduceDamageRate - turnReduceDamageRate));
			PlayerHp = Mathf.Max(0, PlayerHp - damage);
			playerHpGauge.SetHp(PlayerHp);
			AreaManager.ViewShakeByPlayerEnemy(0.1f, 0.3f);
		}
		#endregion

		#region スキル
		// アクションの値: "rate" (multiplier, or the fraction for recovery and damage cut), "value"
		// (damage, turns), "element" (0 or 999 = every element); a condition's threshold is under
		// the condition's own name ("probability", "star_count", "vanish_count").
		private static float GetRate(Dictionary<string, object> action)
		{
			return Convert.ToSingle(action["rate"]);
		}

		private static int GetValue(Dictionary<string, object> action, string key)
		{
			return Convert.ToInt32(action[key]);
		}

		private static int GetElement(Dictionary<string, object> action)
		{
			object value;
			return action.TryGetValue("element", out value) ? Convert.ToInt32(value) : 0;
		}

		private static bool IsElementTarget(Dictionary<string, object> action, int element)
		{
			int target = GetElement(action);
			return target == 0 || target == GameCommonConf.PANEL_SKILL_ALL || target == element;
		}

		// リーダースキルの一度きりのアクションは永続、それ以外は今ターンのみ
		private static bool IsPermanent(Dictionary<string, object> action)
		{
			return (bool)action["leader_flag"] && Convert.ToInt32(action["execute_type"]) == 0;
		}

		private List<Enemy> AliveEnemies()
		{
			List<Enemy> list = new List<Enemy>();
			foreach (Enemy enemy in enemies) {
				if (enemy.Hp > 0) {
					list.Add(enemy);
				}
			}
			return list;
		}

		public bool SkillCheckProbability(Dictionary<string, object> action)
		{
			return UnityEngine.Random.Range(0, 100) < GetValue(action, "probability");
		}

		public bool SkillCheckStarCount(Dictionary<string, object> action)
		{
			return starCount >= GetValue(action, "star_count");
		}

		public bool SkillCheckVanishCount(Dictionary<string, object> action)
		{
			return vanishCount >= GetValue(action, "vanish_count");
		}

		/// <summary>
		/// 攻撃力アップ: players of the element (an acting enemy: itself).
		/// </summary>
		public IEnumerator SkillAttackParamUp(Dictionary<string, object> action)
		{
			float rate = GetRate(action);
			if (actingEnemy != null) {
				actingEnemy.Attack = (int)(actingEnemy.Attack * rate);
			} else if (IsPermanent(action)) {
				foreach (Player player in players.Values) {
					if (IsElementTarget(action, player.ElementMain)) {
						player.Attack = (int)(player.Attack * rate);
					}
				}
			} else {
				for (int element = GameCommonConf.ELEMENT_RED; element <= GameCommonConf.ELEMENT_PURPLE; element++) {
					if (IsElementTarget(action, element)) {
						turnAttackRate[element] = Math.Max(turnAttackRate[element], rate);
					}
				}
			}
			yield return null;
		}

		/// <summary>
		/// HPアップ of players of the element; the raised part is added to the current HP too.
		/// </summary>
		public IEnumerator SkillHpParamUp(Dictionary<string, object> action)
		{
			float rate = GetRate(action);
			foreach (Player player in players.Values) {
				if (IsElementTarget(action, player.ElementMain)) {
					player.Hp = (int)(player.Hp * rate);
				}
			}
			if (setEndPlayerParam) {
				int total = TotalHp();
				PlayerHp += total - maxHp;
				maxHp = total;
				playerHpGauge.SetHp(PlayerHp);
			}
			yield return null;
		}

		public IEnumerator SkillRecoverParamUp(Dictionary<string, object> action)
		{
			float rate = GetRate(action);
			if (IsPermanent(action)) {
				foreach (Player player in players.Values) {
					if (IsElementTarget(action, player.ElementMain)) {
						player.Recovery = (int)(player.Recovery * rate);
					}
				}
			} else {
				turnRecoverRate = Math.Max(turnRecoverRate, rate);
			}
			yield return null;
		}

		/// <summary>
		/// 被ダメージ軽減 by the fraction "rate"; a non-permanent one lasts until the end of the next
		/// enemy turn (an acting enemy: its own damage cut).
		/// </summary>
		public IEnumerator SkillReduceDamagePercent(Dictionary<string, object> action)
		{
			float rate = GetRate(action);
			if (actingEnemy != null) {
				actingEnemy.ReduceDamageRate = Math.Max(actingEnemy.ReduceDamageRate, rate);
			} else if (IsPermanent(action)) {
				reduceDamageRate = Math.Max(reduceDamageRate, rate);
			} else {
				turnReduceDamageRate = Math.Max(turnReduceDamageRate, rate);
			}
			yield return null;
		}

		/// <summary>
		/// スター攻撃アップ: each star panel vanished adds rate - 1 to the attack multiplier.
		/// </summary>
		public IEnumerator SkillStarAttackParamUp(Dictionary<string, object> action)
		{
			float rate = GetRate(action) - 1f;
			if (IsPermanent(action)) {
				starAttackRate = Math.Max(starAttackRate, rate);
			} else {
				turnStarAttackRate = Math.Max(turnStarAttackRate, rate);
			}
			yield return null;
		}

		/// <summary>
		/// パネル消去回復: heals rate times the party recovery for each panel vanished.
		/// </summary>
		public IEnumerator SkillDropVanishRecover(Dictionary<string, object> action)
		{
			float rate = GetRate(action);
			if (IsPermanent(action)) {
				dropVanishRecoverRate = Math.Max(dropVanishRecoverRate, rate);
			} else {
				turnDropVanishRecoverRate = Math.Max(turnDropVanishRecoverRate, rate);
			}
			yield return null;
		}

		public bool SkillSimpleDamageCheck()
		{
			return CheckEnemyExist();
		}

		/// <summary>
		/// Skill damage "value" in "element" (else the player's main element) on the locked-on (or
		/// first) enemy, or on every enemy with "target" "all". An acting enemy deals "value" to the
		/// party.
		/// </summary>
		public IEnumerator SkillSimpleDamage(Player player, Dictionary<string, object> action)
		{
			int value = GetValue(action, "value");
			if (actingEnemy != null) {
				actingEnemy.AttackAction();
				yield return new WaitForSeconds(GameCommonConf.ENEMY_ATTACK_ACTION_TIME);
				DamagePlayer(value);
				yield break;
			}

			if (player == null) {
				player = SortedPlayers()[0].Value;
			}
			List<Enemy> targets = AliveEnemies();
			if (targets.Count == 0) {
				yield break;
			}
			object target;
			bool whole = action.TryGetValue("target", out target) && (string)target == "all";
			if (!whole) {
				Enemy enemy = targets.Contains(lockOnEnemy) ? lockOnEnemy : targets[0];
				targets = new List<Enemy>();
				targets.Add(enemy);
			}

			int element = GetElement(action) > 0 ? GetElement(action) : player.ElementMain;
			string strength = value >= SKILL_DAMAGE_LARGE ? "large" : (value >= SKILL_DAMAGE_MIDDLE ? "middle" : "small");
			if (whole) {
				yield return StartCoroutine(effectManager.Play("SkillWholeDamage", false, new object[]{element, strength}));
			} else {
				yield return StartCoroutine(effectManager.Play("SkillSimpleDamage", false, new object[]{targets[0].transform.position, element, strength}));
			}
			foreach (Enemy enemy in targets) {
				enemy.Damage(CalcDamage(value, element, enemy), element);
			}
		}

		public bool SkillRecoverHpCheck()
		{
			return PlayerHp < maxHp;
		}

		/// <summary>
		/// 回復: the fraction "rate" of the party's max HP (an acting enemy: of its own).
		/// </summary>
		public IEnumerator SkillRecoverHp(Dictionary<string, object> action)
		{
			float rate = GetRate(action);
			if (actingEnemy != null) {
				actingEnemy.Heal((int)(actingEnemy.MaxHp * rate));
			} else {
				Heal((int)(maxHp * rate));
			}
			yield return new WaitForSeconds(GameCommonConf.PLAYER_ATTACK_WAIT);
		}

		public bool SkillTurnDelayCheck()
		{
			return CheckEnemyExist();
		}

		/// <summary>
		/// 行動遅延: every living enemy waits "value" more turns (an acting enemy: the party's skills
		/// wait "value" more turns).
		/// </summary>
		public IEnumerator SkillTurnDelay(Dictionary<string, object> action)
		{
			int turn = GetValue(action, "value");
			if (actingEnemy != null) {
				foreach (Player player in players.Values) {
					if (HasActiveSkill(player)) {
						player.NowSkillTurn += turn;
						skillManager.DispPlayerSkillIcons(false, player);
					}
				}
			} else {
				foreach (Enemy enemy in AliveEnemies()) {
					enemy.NowTurn += turn;
					enemy.UpdateTurnText();
					StartCoroutine(effectManager.Play("SkillDelayTurn", false, new object[]{enemy.transform.position}));
				}
			}
			yield return new WaitForSeconds(GameCommonConf.PLAYER_ATTACK_WAIT);
		}

		public bool SkillConditionPoisonCheck()
		{
			foreach (Enemy enemy in AliveEnemies()) {
				if (enemy.PoisonTurn <= 0) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 毒: every living enemy takes "value" at the end of each of the next enable_turn player
		/// attacks.
		/// </summary>
		public IEnumerator SkillConditionPoison(Dictionary<string, object> action)
		{
			yield return StartCoroutine(effectManager.Play("SkillWholePoison", false, new object[]{new Vector3(0f, GameCommonConf.EFFECT_EMIT_CENTER_POS_Y, GameCommonConf.POS_Z_BATTLE_EFFECT)}));
			foreach (Enemy enemy in AliveEnemies()) {
				enemy.PoisonDamage = GetValue(action, "value");
				enemy.PoisonTurn = GetValue(action, "enable_turn");
			}
		}
		#endregion
	}
}
