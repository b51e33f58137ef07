using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Maingame
{
	/// <summary>
	/// 敵. The component on each object tagged "Enemy" (with a collider for the lock-on touch, a
	/// renderer for the unit texture, a child "HpGauge" scaled on X and a child "TurnText" UILabel
	/// showing the turns left before it acts). BattleManager creates it from one enemy entry.
	/// </summary>
	public class Enemy : MonoBehaviour {
		public int Hp;
		public int MaxHp;
		public int Attack;
		public int Defence;
		public int Element;
		public int AttackTurn;
		public int NowTurn;
		public int DropMoney;
		public int DropItem;
		public int PoisonDamage;
		public int PoisonTurn;
		public float ReduceDamageRate;
		public List<Dictionary<string, object>> Skills = new List<Dictionary<string, object>>();
		public Dictionary<string, object> Data;

		private BattleManager battleManager;
		private GameObject objNumberText;
		private Transform hpGauge;
		private float hpGaugeMaxScaleX;
		private UILabel turnText;

		void Awake(){
			hpGauge = transform.FindChild("HpGauge");
			hpGaugeMaxScaleX = hpGauge.localScale.x;
			turnText = transform.FindChild("TurnText").GetComponent<UILabel>();
		}

		/// <summary>
		/// Reads enemy_hp, enemy_attack, enemy_defence, element, attack_turn, start_turn (turns
		/// before the first action), drop_money, drop_type (above 0 drops an item), m_unit_id and
		/// the optional skill1 to skill3 (skill_id, skill_name, skill_exec_per, skill_action_list).
		/// A resumed game also carries now_hp, turn_count, poison_damage, poison_turn and
		/// reduce_damage_rate, written by WriteSaveData.
		/// </summary>
		public void Init(BattleManager manager, GameObject numberText, Dictionary<string, object> data){
			object value;
			battleManager = manager;
			objNumberText = numberText;
			Data = data;
			MaxHp = Convert.ToInt32(data["enemy_hp"]);
			Hp = Convert.ToInt32(data.TryGetValue("now_hp", out value) ? value : MaxHp);
			Attack = Convert.ToInt32(data["enemy_attack"]);
			Defence = Convert.ToInt32(data["enemy_defence"]);
			Element = Convert.ToInt32(data["element"]);
			AttackTurn = Convert.ToInt32(data["attack_turn"]);
			NowTurn = Convert.ToInt32(data.TryGetValue("turn_count", out value) ? value : data["start_turn"]);
			DropMoney = Convert.ToInt32(data["drop_money"]);
			DropItem = Convert.ToInt32(data["drop_type"]);
			PoisonDamage = Convert.ToInt32(data.TryGetValue("poison_damage", out value) ? value : 0);
			PoisonTurn = Convert.ToInt32(data.TryGetValue("poison_turn", out value) ? value : 0);
			ReduceDamageRate = Convert.ToSingle(data.TryGetValue("reduce_damage_rate", out value) ? value : 0);
			foreach(string key in new string[]{DefsJson_Gacha.JSON_KEY_MAINGAME_ENEMY_SKILL1, DefsJson_Gacha.JSON_KEY_MAINGAME_ENEMY_SKILL2, DefsJson_Gacha.JSON_KEY_MAINGAME_ENEMY_SKILL3}){
				Dictionary<string, object> skill = data.TryGetValue(key, out value) ? value as Dictionary<string, object> : null;
				if(skill != null && Convert.ToInt32(skill[DefsJson_Gacha.JSON_KEY_MAINGAME_ENEMY_SKILL_ID]) > 0){
					Skills.Add(skill);
				}
			}

			SetHpGauge();
			UpdateTurnText();
			StartCoroutine(ResourceManager.GetUnitTexture(Convert.ToInt32(data["m_unit_id"]), (Texture2D tex) => {
				renderer.material.mainTexture = tex;
			}));
		}

		/// <summary>
		/// 現在の状態を敵データに書き戻す（中断保存用）.
		/// </summary>
		public void WriteSaveData(){
			Data["now_hp"] = Hp;
			Data["turn_count"] = NowTurn;
			Data["poison_damage"] = PoisonDamage;
			Data["poison_turn"] = PoisonTurn;
			Data["reduce_damage_rate"] = ReduceDamageRate;
		}

		public void UpdateTurnText(){
			turnText.text = NowTurn.ToString();
		}

		/// <summary>
		/// Takes damage already worked out by BattleManager; the element only chooses the colour and
		/// the size of the number (larger on a weak point, smaller when resisted). A dead enemy
		/// takes nothing more.
		/// </summary>
		public void Damage(int damage, int element){
			if(Hp <= 0){
				return;
			}
			Hp -= damage;
			if(Hp < 0){
				Hp = 0;
			}

			// ダメージ数字
			Vector3 pos = new Vector3(transform.position.x, transform.position.y, GameCommonConf.POS_Z_BATTLE_EFFECT);
			GameObject clone = Instantiate(objNumberText, pos, objNumberText.transform.rotation) as GameObject;
			clone.transform.parent = GameObject.FindGameObjectWithTag("UILayout").transform;
			NumberText numberText = clone.GetComponent<NumberText>();
			numberText.SetText(damage.ToString());
			numberText.SetColor(element);
			float elementRate = BattleManager.GetElementRate(element, Element);
			if(elementRate > 1f){
				numberText.SetDamageTextSize(GameCommonConf.DAMAGE_TYPE_WEAK);
			}else if(elementRate < 1f){
				numberText.SetDamageTextSize(GameCommonConf.DAMAGE_TYPE_RESIST);
			}
			numberText.MovePositionByRandom();

			SetHpGauge();

			if(Hp <= 0){
				battleManager.EnemyDead(this);
				StartCoroutine("DeadAction");
			}
		}

		public void Heal(int heal){
			Hp = Mathf.Min(MaxHp, Hp + heal);
			SetHpGauge();
		}

		/// <summary>
		/// 攻撃の動き: a short hop toward the party and back.
		/// </summary>
		public void AttackAction(){
			Vector3 v3 = transform.position;
			Vector3[] path = new Vector3[2];
			path[0].Set(v3.x, v3.y - 0.3f, v3.z);
			path[1].Set(v3.x, v3.y, v3.z);
			iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", GameCommonConf.ENEMY_ATTACK_ACTION_TIME, "easetype", iTween.EaseType.linear));
		}

		private void SetHpGauge(){
			float rate = (float)Hp / (float)MaxHp;
			hpGauge.localScale = new Vector3(hpGaugeMaxScaleX * rate, hpGauge.localScale.y, hpGauge.localScale.z);
		}

		// 倒れた時: fades out, then the object is removed
		private IEnumerator DeadAction(){
			turnText.text = string.Empty;
			Color col = renderer.material.color;
			for(float alfa = 1.0f; alfa > 0.0f; alfa -= 0.1f){
				col.a = alfa;
				renderer.material.color = col;
				yield return new WaitForSeconds(0.05f);
			}
			Destroy(gameObject);
		}
	}
}
