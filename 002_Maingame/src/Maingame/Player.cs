using UnityEngine;
using System;
using System.Collections.Generic;

namespace Maingame
{
	/// <summary>
	/// パーティキャラ. The component on each object tagged "Player"; BattleManager fills it from
	/// one entry of the party data and keeps the unit's battle values here.
	/// </summary>
	public class Player : MonoBehaviour {
		public string CharaName;
		public int Attack;
		public int Hp;
		public int Recovery;
		public int ElementMain;
		public int ElementSub;
		public int Position;
		public Dictionary<string, object> ActiveSkill;
		public Dictionary<string, object> LeaderSkill;
		public int NowSkillTurn;

		/// <summary>
		/// Reads the unit keys name, attack, hp, recovery, element_id, sub_element_id, position,
		/// unit_skill, leader_skill and m_unit_id; a resumed game also carries now_skill_turn,
		/// otherwise the skill waits its full skill_turn.
		/// </summary>
		public void Init(Dictionary<string, object> data) {
			object value;
			CharaName = (string)data["name"];
			Attack = Convert.ToInt32(data["attack"]);
			Hp = Convert.ToInt32(data["hp"]);
			Recovery = Convert.ToInt32(data["recovery"]);
			ElementMain = Convert.ToInt32(data["element_id"]);
			// サブ属性なしは 0
			ElementSub = (data.TryGetValue("sub_element_id", out value) && value != null) ? Convert.ToInt32(value) : 0;
			Position = Convert.ToInt32(data["position"]);
			ActiveSkill = (Dictionary<string, object>)data["unit_skill"];
			LeaderSkill = data.TryGetValue("leader_skill", out value) ? value as Dictionary<string, object> : null;
			NowSkillTurn = Convert.ToInt32(data.TryGetValue(BattleManager.SAVE_KEY_SKILL_TURN, out value) ? value : ActiveSkill["skill_turn"]);

			StartCoroutine(ResourceManager.GetUnitTexture(Convert.ToInt32(data["m_unit_id"]), (Texture2D tex) => {
				renderer.material.mainTexture = tex;
			}));
		}
	}
}
