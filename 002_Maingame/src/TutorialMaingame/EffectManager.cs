/*
 * Plays the tutorial battle's visual and sound effects: attack projectiles and hits, first-action
 * damage numbers, panel, gauge and skill effects. Callers go through Play, which names the routine
 * to run as a string; with the before-effect flag set, a projectile first flies toward the target
 * and iTween then calls SimpleAttack or WholeAttack by name when it lands. Init must run before
 * any attack, because it fills the per-element prefab tables those paths read. Most effects are
 * instantiated from Resources prefabs and handed to DestroyEffect, which removes them after their
 * particle lifetime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BattleManager = Maingame.BattleManager;
using EffectAttackText = Maingame.EffectAttackText;
using Enemy = Maingame.Enemy;
using Player = Maingame.Player;

namespace TutorialMaingame {

	/// <summary>
	/// MonoBehaviour whose private coroutines are reached by name through StartCoroutine(string)
	/// and iTween's oncomplete, so renaming any of them breaks callers that pass the name as a
	/// string.
	/// </summary>
	public class EffectManager : MonoBehaviour {

		/// <summary>
		/// Scene object that must carry a BattleManager component; Awake reads it once.
		/// </summary>
		[SerializeField] private GameObject objBattleManager;	// BattleManager
		/// <summary>
		/// Prefab with an EffectAttackText component, cloned by PlayerFirstAction for indices that
		/// have no damage text on screen yet.
		/// </summary>
		[SerializeField] private GameObject objEffectAttackText;	// EffectAttackText
		
		/// <summary>
		/// Used by PlayerFirstAction for the per-index attack data and by FirstActionScaleUp for
		/// each element's scale rate.
		/// </summary>
		private BattleManager battleManager;	// BattleManager

		/// <summary>
		/// Keyed by element 1 to 5 and filled only by Init; a lookup for an element that was never
		/// loaded throws KeyNotFoundException. The two tables below follow the same rule.
		/// </summary>
		private Dictionary<int, GameObject> objBeforeEffect = new Dictionary<int, GameObject>();   // 属性ごとのBeforeEffect
		private Dictionary<int, GameObject> objSimpleEffect = new Dictionary<int, GameObject>();   // 属性ごとのSimpleEffect
		private Dictionary<int, GameObject> objWholeEffect = new Dictionary<int, GameObject>();   // 属性ごとのWholeEffect

		/// <summary>
		/// Runs before Init or Play can use battleManager, so the reference is ready for
		/// PlayerFirstAction and FirstActionScaleUp.
		/// </summary>
		void Awake() {
			battleManager = objBattleManager.GetComponent<BattleManager>();	// BattleManagerを取得
		}

		/// <summary>
		/// Loads the projectile, single-hit and whole-hit prefabs for each element that any player
		/// has as main or sub element. For example, players with (main 1, sub 2) and (main 2, sub
		/// 0) give the element list [1, 2].
		/// </summary>
		public void Init(Dictionary<int, Player> players) {
			// Element 0 means no element and is skipped, and Contains removes duplicates, so each
			// element is loaded at most once per call. A second call that meets an element already
			// in the tables makes Dictionary.Add throw.
			List<int> elements = new List<int>();
			foreach(Player p in players.Values) {
				int main = p.ElementMain;
				int sub = p.ElementSub;
				if(main != 0 && !elements.Contains(main)) {
					elements.Add (main);
				}
				if(sub != 0 && !elements.Contains(sub)) {
					elements.Add (sub);
				}
			}
			// Elements outside 1 to 5 match no case and get no prefabs, so an attack with such an
			// element fails later at the dictionary lookup.
			foreach(int element in elements) {
				switch(element) {
				case 1:
					GameObject beforeEffectRed = Resources.Load("Scene/MainGame/Effect/BeforeEffectRed") as GameObject;
					GameObject simpleFlame = Resources.Load("Scene/MainGame/Effect/SimpleFlame") as GameObject;
					GameObject wholeFlame = Resources.Load("Scene/MainGame/Effect/WholeFlame") as GameObject;
					objBeforeEffect.Add(1, beforeEffectRed);
					objSimpleEffect.Add(1, simpleFlame);
					objWholeEffect.Add(1, wholeFlame);
					break;
				case 2:
					GameObject beforeEffectBlue = Resources.Load("Scene/MainGame/Effect/BeforeEffectBlue") as GameObject;
					GameObject simpleWater = Resources.Load("Scene/MainGame/Effect/SimpleWater") as GameObject;
					GameObject wholeWater = Resources.Load("Scene/MainGame/Effect/WholeWater") as GameObject;
					objBeforeEffect.Add(2, beforeEffectBlue);
					objSimpleEffect.Add(2, simpleWater);
					objWholeEffect.Add(2, wholeWater);
					break;
				case 3:
					GameObject beforeEffectGreen = Resources.Load("Scene/MainGame/Effect/BeforeEffectGreen") as GameObject;
					GameObject simpleTree = Resources.Load("Scene/MainGame/Effect/SimpleTree") as GameObject;
					GameObject wholeTree = Resources.Load("Scene/MainGame/Effect/WholeTree") as GameObject;
					objBeforeEffect.Add(3, beforeEffectGreen);
					objSimpleEffect.Add(3, simpleTree);
					objWholeEffect.Add(3, wholeTree);
					break;
				case 4:
					GameObject beforeEffectYellow = Resources.Load("Scene/MainGame/Effect/BeforeEffectYellow") as GameObject;
					GameObject simpleHoly = Resources.Load("Scene/MainGame/Effect/SimpleHoly") as GameObject;
					GameObject wholeHoly = Resources.Load("Scene/MainGame/Effect/WholeHoly") as GameObject;
					objBeforeEffect.Add(4, beforeEffectYellow);
					objSimpleEffect.Add(4, simpleHoly);
					objWholeEffect.Add(4, wholeHoly);
					break;
				case 5:
					GameObject beforeEffectPurple = Resources.Load("Scene/MainGame/Effect/BeforeEffectPurple") as GameObject;
					GameObject simpleDark = Resources.Load("Scene/MainGame/Effect/SimpleDark") as GameObject;
					GameObject wholeDark = Resources.Load("Scene/MainGame/Effect/WholeDark") as GameObject;
					objBeforeEffect.Add(5, beforeEffectPurple);
					objSimpleEffect.Add(5, simpleDark);
					objWholeEffect.Add(5, wholeDark);
					break;
				}
			}
		}

		/// <summary>
		/// Entry point for all effects. With beforeEffectFlag false, it runs methodName as a
		/// coroutine (with receive as its one argument when receive is non-empty) and waits for it.
		/// With the flag true, it launches a projectile and returns without yielding, so the hit
		/// and its damage happen later, when the tween completes.
		/// </summary>
		public IEnumerator Play(string methodName, bool beforeEffectFlag, object[] receive) {
			if(beforeEffectFlag) {
				// receive[0] selects the layout: whole attack {true, attacker, targets}, or single
				// attack {false, attacker, enemy, damage, element}.
				bool wholeFlag = (bool)receive[0];
				if(wholeFlag) {
					Player attacker = (Player)receive[1];
					List<object[]> targets = new List<object[]>();
					targets = (List<object[]>)receive[2];
					int element = 0;
					// Each target entry is {Enemy, damage, element}; only the first entry's
					// element is read. An empty list leaves element at 0, and the lookup in
					// BeforeEffect then throws.
					foreach(object[] tgt in targets) {
						element = (int)tgt[2];
						break;
					}
					object[] sendObject = new object[1];
					sendObject[0] = targets;
					Vector3 startPos = attacker.transform.position;
					// Whole attacks aim at a fixed point instead of at any one enemy.
					Vector3 targetPos = new Vector3(0f, 2.8f, 4f);
					BeforeEffect(startPos, targetPos, element, methodName, sendObject);
				} else {
					// Builds the same layout SimpleAttack reads, with attacker at 0 and enemy,
					// damage and element at 1 to 3.
					Player attacker = (Player)receive[1];
					Enemy target = (Enemy)receive[2];
					int damage = (int)receive[3];
					int element = (int)receive[4];
					object[] sendObject = new object[4];
					sendObject[0] = attacker;
					sendObject[1] = target;
					sendObject[2] = damage;
					sendObject[3] = element;
					Vector3 startPos = attacker.transform.position;
					// Keeps the enemy's x and y but uses z = 4, the same depth SimpleAttack uses
					// for its hit effect.
					Vector3 targetPos = new Vector3(target.transform.position.x, target.transform.position.y, 4f);
					BeforeEffect(startPos, targetPos, element, methodName, sendObject);
				}
			} else {
				// A non-empty receive is passed as a single object[] argument, which matches the
				// effect coroutines below that each take one object[].
				if(receive.Length > 0) {
					yield return StartCoroutine(methodName, receive);
				} else {
					yield return StartCoroutine (methodName);
				}
			}
		}

		/// <summary>
		/// Spawns the element's projectile at the attacker and moves it along a two-point path in
		/// 0.5 seconds. iTween then calls nextMethodName on this object with receive, which is
		/// where the damage is applied.
		/// </summary>
		private void BeforeEffect(Vector3 startPos, Vector3 targetPos, int element, string nextMethodName, object[] receive) {
			Vector3[] path = new Vector3[2];
			// Throws KeyNotFoundException if Init did not load this element.
			GameObject objBEffect = Instantiate(objBeforeEffect[element], startPos, Quaternion.identity) as GameObject;

			// The sign follows the direction of travel. Start x 1 and target x -1 give -0.2, so
			// the first waypoint's x is -1 + 0.2 = -0.8, just short of the target on the
			// attacker's side.
			float Correction = targetPos.x < startPos.x ? -0.2f : 0.2f;
			// Sound is chosen by the follow-up method name and element; any other name or element
			// plays nothing.
			if(nextMethodName == "SimpleAttack") {
				switch(element) {
				case 1:
					AudioManager.Instance.PlaySE("fire_simple");
					break;
				case 2:
					AudioManager.Instance.PlaySE("water_simple");
					break;
				case 3:
					AudioManager.Instance.PlaySE("tree_simple");
					break;
				case 4:
					AudioManager.Instance.PlaySE("light_simple");
					break;
				case 5:
					AudioManager.Instance.PlaySE("dark_simple");
					break;
				}
			} else if(nextMethodName == "WholeAttack") {
				switch(element) {
				case 1:
					AudioManager.Instance.PlaySE("fire_whole");
					break;
				case 2:
					AudioManager.Instance.PlaySE("water_whole");
					break;
				case 3:
					AudioManager.Instance.PlaySE("tree_whole");
					break;
				case 4:
					AudioManager.Instance.PlaySE("light_whole");
					break;
				case 5:
					AudioManager.Instance.PlaySE("dark_whole");
					break;
				}
			}
			// The path arcs in: it passes 0.6 above and 0.2 nearer along z than the target, then
			// ends 0.2 below it.
			path[0].Set(targetPos.x - Correction, targetPos.y + 0.6f, targetPos.z - 0.2f);
			path[1].Set(targetPos.x, targetPos.y - 0.2f, targetPos.z);
			// oncompletetarget is this object, so the follow-up must be a method on this
			// component, found by its name.
			iTween.MoveTo(objBEffect, iTween.Hash("path", path, "time", 0.5f, "easetype", iTween.EaseType.linear, "oncomplete", nextMethodName, "oncompletetarget", gameObject, "oncompleteparams", receive));

			// Removal is timed from the projectile's particle lifetime and starts at launch,
			// without regard to the 0.5-second tween.
			StartCoroutine ("DestroyEffect", objBEffect);
		}

		/// <summary>
		/// Called by iTween when a single-target projectile lands; receive is the four-item array
		/// built in Play.
		/// </summary>
		private void SimpleAttack(object[] receive) {
			Enemy target = (Enemy)receive[1];
			int damage = (int)receive[2];
			int element = (int)receive[3];
			// The same offset is added to x and y, so hits scatter along a diagonal, up to 0.5
			// from the enemy's position.
			float randomNum = Random.Range(-0.5f, 0.5f);
			Vector3 targetPos = new Vector3(target.transform.position.x + randomNum, target.transform.position.y + randomNum, 4);
			// Uses the prefab's own rotation; a missing element in objSimpleEffect throws here
			// before any damage is done.
			GameObject objSEffect = Instantiate(objSimpleEffect[element], targetPos, objSimpleEffect[element].transform.rotation) as GameObject;
			// Damage is applied when the hit effect appears, not when it ends.
			target.Damage(damage, element);
			StartCoroutine ("DestroyEffect", objSEffect);
		}
			
		/// <summary>
		/// Called by iTween when a whole-attack projectile lands; receive[0] is the same target
		/// list Play received.
		/// </summary>
		private void WholeAttack(object[] receive) {

			List<object[]> targets = new List<object[]>();
			targets = (List<object[]>)receive[0];

			int element = 0;
			// As in Play, the first target's element picks the effect and is also the element of
			// every hit applied below.
			foreach(object[] tgt in targets) {
				element = (int)tgt[2];
				break;
			}
			// One shared effect at a fixed point stands for the hit on all enemies.
			Vector3 targetPos = new Vector3(0f, 2f, 4f);
			GameObject objWEffect = Instantiate(objWholeEffect[element], targetPos, objWholeEffect[element].transform.rotation) as GameObject;
			// Every target takes its own damage value, read from tgt[1].
			foreach(object[] tgt in targets) {
				Enemy enemy = (Enemy)tgt[0];
				int damage = (int)tgt[1];
				enemy.Damage(damage, element);
			}
			StartCoroutine ("DestroyEffect", objWEffect);
		}

		// 本来はBattleManagerに記述するべきだが、デリゲートでStartCoroutineを使用できないので、Effect側に記述
		// ダメージスピードの調整
		public IEnumerator PlayerFirstAction(Dictionary<int, Dictionary<string, int>> comboData) {

			// Existing damage texts are collected once here, so texts created later in this loop
			// are not seen by it. Because getData keys are unique, each index gets at most one
			// text per call.
			GameObject[] efAttackTexts = GameObject.FindGameObjectsWithTag ("EffectAttackText");		// 数値オブジェクトを取得
			// Each entry holds "attack" (int), "rate" (float), "element" (int), "main_flag" (bool)
			// and "pos" (Vector3); the casts throw if a value has another type.
			Dictionary<int, Dictionary<string, object>> getData = battleManager.GetFirstActionData (comboData);
			if (getData.Count > 0) {
				foreach (KeyValuePair<int, Dictionary<string, object>> data in getData) {
					int idx = data.Key;
					int atk = (int)data.Value["attack"];
					float rate = (float)data.Value["rate"];
					int element = (int)data.Value["element"];
					bool mainFlag = (bool)data.Value["main_flag"];
					Vector3 pos = (Vector3)data.Value["pos"];
					// Moves the text and aura 0.1 toward negative z from the reported position.
					pos = new Vector3(pos.x, pos.y, pos.z - 0.1f);

					// 属性ごとのキャラオーラエフェクトをセット
					GameObject effect;
					// Any element outside 1 to 5 falls back to the red aura instead of failing.
					switch (element) {
					case 1:
						effect = Resources.Load("Scene/MainGame/Effect/CharaAuraRed") as GameObject;
						break;
					case 2:
						effect = Resources.Load("Scene/MainGame/Effect/CharaAuraBlue") as GameObject;
						break;
					case 3:
						effect = Resources.Load("Scene/MainGame/Effect/CharaAuraGreen") as GameObject;
						break;
					case 4:
						effect = Resources.Load("Scene/MainGame/Effect/CharaAuraYellow") as GameObject;
						break;
					case 5:
						effect = Resources.Load("Scene/MainGame/Effect/CharaAuraPurple") as GameObject;
						break;
					default:
						effect = Resources.Load("Scene/MainGame/Effect/CharaAuraRed") as GameObject;
						break;
					}

					bool actionFlag = false;

					// オブジェクトが存在する場合
					if(efAttackTexts.Length > 0) {
						// An existing text for this index is recolored and updated through
						// ChangeNum; only new texts get the base attack through SetNum.
						foreach (GameObject obj in efAttackTexts) {
							EffectAttackText atkText = obj.GetComponent<EffectAttackText>();
							// Only the first text whose Index matches is updated.
							if (idx == atkText.Index) {
								atkText.SetColor(element);
								atkText.ChangeNum(rate, mainFlag);
								actionFlag = true;
								GameObject instEffect = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
								StartCoroutine ("DestroyEffect", instEffect);
								break;
							}
						}
					} 
					// オブジェクトが存在しない場合
					if (!actionFlag) {
						// Requires an object tagged "UILayout" in the scene; the new text is
						// parented to it.
						GameObject objUILayout = GameObject.FindGameObjectWithTag ("UILayout");
						GameObject instObj = Instantiate (objEffectAttackText, pos, objEffectAttackText.transform.rotation) as GameObject;
						// Index and Element set here are what later calls match on: this loop
						// reads Index, and FirstActionScaleUp reads Element.
						instObj.transform.parent = objUILayout.transform;
						EffectAttackText atkText = instObj.GetComponent<EffectAttackText> ();
						atkText.Index = idx;
						atkText.Element = element;
						atkText.SetColor (element);
						atkText.SetNum (atk, rate, mainFlag);

						GameObject instEffect = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
						StartCoroutine ("DestroyEffect", instEffect);
					}
				}
			}

			// 暫定対応
			yield return true;
		}

		// 先行動作のスケールアップを行う処理
		// 本来はBattleManagerに記述するべきだが、デリゲートでStartCoroutineを使用できないので、Effect側に記述
		public IEnumerator FirstActionScaleUp(Dictionary<int, Dictionary<string, int>> comboData) {
			// Grows every on-screen damage text at once, then waits until all of them report that
			// their animation has ended.
			GameObject[] efAttackTexts = GameObject.FindGameObjectsWithTag ("EffectAttackText");
			if (efAttackTexts.Length > 0) {
				// One count-up sound for the whole group, and none when no texts exist.
				AudioManager.Instance.PlaySE("damage_count");
			}
			foreach (GameObject obj in efAttackTexts) {
				EffectAttackText atkText = obj.GetComponent<EffectAttackText>();
				// Each text's rate comes from its own element, so texts of different elements can
				// grow by different factors.
				float scaleUpRate = battleManager.GetScaleUpRate(comboData, atkText.Element);
				// Animates from AtkNum to AtkNum times the rate. For example, 120 with rate 1.5
				// targets 180.
				atkText.ScaleUpAnimation(atkText.AtkNum, atkText.AtkNum * scaleUpRate, 1f);
			}
			// Started by name, so ScaleUpEndWait runs as a nested coroutine and this method ends
			// only when it does.
			yield return StartCoroutine ("ScaleUpEndWait");
		}

		// スケールアップ演出の完了を待つ
		private IEnumerator ScaleUpEndWait() {
			
			// Scaleアニメーションが終了するまで待機
			GameObject[] efAttackTexts = GameObject.FindGameObjectsWithTag ("EffectAttackText");
			// Texts are checked one after another, but all animations run at the same time, so the
			// total wait is about the longest single animation.
			foreach (GameObject obj in efAttackTexts) {
				EffectAttackText atkText = obj.GetComponent<EffectAttackText>();
				while(!atkText.ScaleAnimEnd) {
					yield return null;
				}
			}
		}

		// パネルチェインのエフェクト
		private IEnumerator PanelChain(object[] receive) {
			// receive is {position, element}; elements outside 1 to 5 use the red flash.
			Vector3 pos = (Vector3)receive[0];
			int element = (int)receive[1];
			GameObject effect;
			switch (element) {
			case 1:
				effect = Resources.Load("Scene/MainGame/Effect/PanelChainFlashRed") as GameObject;
				break;
			case 2:
				effect = Resources.Load("Scene/MainGame/Effect/PanelChainFlashBlue") as GameObject;
				break;
			case 3:
				effect = Resources.Load("Scene/MainGame/Effect/PanelChainFlashGreen") as GameObject;
				break;
			case 4:
				effect = Resources.Load("Scene/MainGame/Effect/PanelChainFlashYellow") as GameObject;
				break;
			case 5:
				effect = Resources.Load("Scene/MainGame/Effect/PanelChainFlashPurple") as GameObject;
				break;
			default:
				effect = Resources.Load("Scene/MainGame/Effect/PanelChainFlashRed") as GameObject;
				break;
			}

			GameObject instEffect = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			// The "link" sound plays for every element.
			AudioManager.Instance.PlaySE("link");
			StartCoroutine ("DestroyEffect", instEffect);
			yield return null;
		}

		// チャージ用エフェクト
		private IEnumerator PanelCharge(object[] receive) {
			// receive is {panel, level, circleFlag}. Level effects are parented to the panel and
			// are not timed out, so they stay until a later call with another level removes them.
			GameObject objPanel = (GameObject)receive[0];
			int level = (int)receive[1];
			bool circleFlag = (bool)receive[2];
			GameObject effect = null;
			// A level other than 1 to 3 leaves effect null, and the level effects below are then
			// left unchanged.
			switch (level) {
			case 1:
				effect = Resources.Load("Scene/MainGame/Effect/ChargeLevel1") as GameObject;
				break;
			case 2:
				effect = Resources.Load("Scene/MainGame/Effect/ChargeLevel2") as GameObject;
				break;
			case 3:
				effect = Resources.Load("Scene/MainGame/Effect/ChargeLevel3") as GameObject;
				break;
			}
			// The circle follows the panel and is removed after its particle lifetime, whatever
			// the level.
			if (circleFlag) {
				GameObject chargeCircle = Resources.Load ("Scene/MainGame/Effect/ChargeCircle") as GameObject;
				GameObject instChargeCircle = Instantiate(chargeCircle, objPanel.transform.position, chargeCircle.transform.rotation) as GameObject;
				instChargeCircle.transform.parent = objPanel.transform;
				instChargeCircle.particleSystem.Play ();
				StartCoroutine(DestroyEffect(instChargeCircle));
			}
			if(effect != null) {
				for(int i = 1; i < 4; i++) {
					// "(Clone)" matches the name Unity gives an instantiated prefab, which is how
					// the checks below find earlier level effects.
					string effectName = "ChargeLevel" + i + "(Clone)";
					// 現在のレベルのエフェクトがなければ生成
					if(i == level) {
						// Skips creation when this level's effect is already on the panel, so
						// repeated calls at the same level do not stack effects.
						if(objPanel.transform.FindChild(effectName) == null) {
							GameObject instEffect = Instantiate(effect, objPanel.transform.position, effect.transform.rotation) as GameObject;
							instEffect.transform.parent = objPanel.transform;
							instEffect.particleSystem.Play ();
						}
					// レベルが違う場合、エフェクトがあれば削除
					} else {
						// Removes the other two level effects, so at most one level effect stays
						// on the panel.
						if(objPanel.transform.FindChild(effectName) != null) {
							GameObject childEffect = objPanel.transform.FindChild(effectName).gameObject;
							if(childEffect != null) {
								Destroy(childEffect);
							}
						}
					}
				}
			}
			yield return null;
		}

		// パネルが消える時のエフェクト
		private IEnumerator PanelVanish(object[] receive) {
			// receive is {position, element}; elements outside 1 to 5 use the red effect.
			Vector3 pos = (Vector3)receive[0];
			int element = (int)receive[1];
			GameObject effect;
			switch (element) {
			case 1:
				effect = Resources.Load("Scene/MainGame/Effect/PanelVanishRed") as GameObject;
				break;
			case 2:
				effect = Resources.Load("Scene/MainGame/Effect/PanelVanishBlue") as GameObject;
				break;
			case 3:
				effect = Resources.Load("Scene/MainGame/Effect/PanelVanishGreen") as GameObject;
				break;
			case 4:
				effect = Resources.Load("Scene/MainGame/Effect/PanelVanishYellow") as GameObject;
				break;
			case 5:
				effect = Resources.Load("Scene/MainGame/Effect/PanelVanishPurple") as GameObject;
				break;
			default:
				effect = Resources.Load("Scene/MainGame/Effect/PanelVanishRed") as GameObject;
				break;
			}
			
			GameObject instEffect = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			StartCoroutine ("DestroyEffect", instEffect);
			yield return null;
		}

		// パネルのマスタリー時の光るエフェクト
		private IEnumerator PanelTrail(object[] receive) {
			// receive is {position, panel}. The trail is parented to the panel, so it moves with
			// the panel until its lifetime ends.
			Vector3 pos = (Vector3)receive[0];
			GameObject objPanel = (GameObject)receive[1];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/StarTrail") as GameObject;
			GameObject instEffect = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			instEffect.transform.parent = objPanel.transform;
			instEffect.particleSystem.Play ();
			StartCoroutine ("DestroyEffect", instEffect);
			yield return null;
		}

		// パネルロックが解除された時のエフェクト
		private IEnumerator PanelLockEnd(object[] receive) {
			// receive holds only the position; the effect is the same for every call.
			Vector3 pos = (Vector3)receive[0];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/PanelLockEnd") as GameObject;
			GameObject instEffect = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			StartCoroutine ("DestroyEffect", instEffect);
			yield return null;
		}

		// 下階層からプレイヤーをヒールした時のエフェクト
		private IEnumerator GaugeHeal(object[] receive) {
			// receive is {current gauge x scale, gauge x scale after healing, gauge position}.
			// Both scales are mapped to world x, and the effect moves from the first to the
			// second.
			float nowScaleX = (float)receive[0];
			float afterScaleX = (float)receive[1];
			Vector3 gaugePos = (Vector3)receive[2];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/GaugeHeal") as GameObject;

			// The span from -2.74 to 2.95 is 5.69 wide. A scale of 142.1 maps to x 2.95, and scale
			// 71.05 maps to -2.74 + 5.69 × 0.5 = 0.105.
			float distance = Mathf.Abs(-2.74f) + Mathf.Abs(2.95f);
			float nowPercent = nowScaleX / 142.1f;
			float afterPercent = afterScaleX / 142.1f;
			float nowPosX = -2.74f + distance * nowPercent;
			float afterPosX = -2.74f + distance * afterPercent;
			// Placed 0.1 toward negative z from the gauge, at the gauge's height.
			Vector3 instPos = new Vector3(nowPosX, gaugePos.y, gaugePos.z - 0.1f);
			Vector3 destPos = new Vector3(afterPosX, gaugePos.y, gaugePos.z - 0.1f);
			// The one-second move runs while this coroutine waits for the effect's particle
			// lifetime.
			GameObject instEffect = Instantiate(effect, instPos, effect.transform.rotation) as GameObject;
			// 移動させる
			iTween.MoveTo(instEffect, destPos, 1f);
			AudioManager.Instance.PlaySE("recover");
			yield return StartCoroutine(CheckEffectEnd(instEffect));

			// DestroyEffect waits one more particle lifetime before removal, after the wait above.
			StartCoroutine ("DestroyEffect", instEffect);
		}

		// 下階層でプレイヤーがダメージを受けそうになった時のエフェクト
		private IEnumerator GaugeDamage(object[] receive) {
			// receive is {current gauge x scale, gauge position}. The effect appears at the
			// current end of the gauge, using the same mapping as GaugeHeal, and does not move.
			float nowScaleX = (float)receive[0];
			Vector3 gaugePos = (Vector3)receive[1];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/GaugeDamage") as GameObject;
			
			float distance = Mathf.Abs(-2.74f) + Mathf.Abs(2.95f);
			float nowPercent = nowScaleX / 142.1f;
			float nowPosX = -2.74f + distance * nowPercent;
			Vector3 instPos = new Vector3(nowPosX, gaugePos.y, gaugePos.z - 0.1f);
			GameObject instEffect = Instantiate(effect, instPos, effect.transform.rotation) as GameObject;
			AudioManager.Instance.PlaySE("damage");
			yield return StartCoroutine(CheckEffectEnd(instEffect));

			StartCoroutine ("DestroyEffect", instEffect);
		}

		// プレイヤーがお金をゲットした時のエフェクト
		private IEnumerator DropMoney(object[] receive) {
			// receive holds only the position; the effect removes itself after its lifetime.
			Vector3 pos = (Vector3)receive[0];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/DropMoney") as GameObject;
			GameObject instEffect = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			StartCoroutine ("DestroyEffect", instEffect);
			yield return null;
		}

		// プレイヤーのスキルゲージが溜まった時のエフェクト
		private IEnumerator SkillReady(object[] receive) {
			// receive[0] is the player object. The effect is parented to it and not timed out;
			// SkillEnd removes it.
			GameObject pl = (GameObject)receive[0];
			// The child-name check keeps at most one SkillReady effect per player, so the sound
			// also plays only when the effect is first added.
			if(pl.gameObject.transform.FindChild("SkillReady(Clone)") == null) {
				GameObject effect = Resources.Load("Scene/MainGame/Effect/SkillReady") as GameObject;
				GameObject instEffect = Instantiate(effect, pl.transform.position, effect.transform.rotation) as GameObject;
				AudioManager.Instance.PlaySE("skill_ok");
				instEffect.transform.parent = pl.transform;
			}
			yield return null;
		}
		
		// プレイヤーのスキルが使えるようになった時のエフェクト
		private IEnumerator SkillExecutable(object[] receive) {
			// Same one-per-player rule as SkillReady, with no sound; SkillEnd also removes this
			// effect.
			GameObject pl = (GameObject)receive[0];
			if(pl.gameObject.transform.FindChild("SkillExecutable(Clone)") == null) {
				GameObject effect = Resources.Load("Scene/MainGame/Effect/SkillExecutable") as GameObject;
				GameObject instEffect = Instantiate(effect, pl.transform.position, effect.transform.rotation) as GameObject;
				instEffect.transform.parent = pl.transform;
			}
			yield return null;
		}

		// プレイヤーのスキルが発動した時のエフェクト
		private IEnumerator SkillInvoke(object[] receive) {
			// receive holds only the position; callers that yield on this wait for the effect's
			// particle lifetime.
			Vector3 pos = (Vector3)receive[0];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/SkillInvoke") as GameObject;
			GameObject instEffect = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			AudioManager.Instance.PlaySE("skill");
			yield return StartCoroutine(CheckEffectEnd(instEffect));
			StartCoroutine ("DestroyEffect", instEffect);
		}

		// プレイヤーのスキルが終了した時のエフェクト
		private IEnumerator SkillEnd(object[] receive) {
			// Removes both persistent skill markers when present; a player with neither is left
			// unchanged.
			GameObject obj = (GameObject)receive[0];
			if(obj.transform.FindChild("SkillReady(Clone)") != null) {
				Destroy(obj.transform.FindChild("SkillReady(Clone)").gameObject);
			}
			if(obj.transform.FindChild("SkillExecutable(Clone)") != null) {
				Destroy(obj.transform.FindChild("SkillExecutable(Clone)").gameObject);
			}
			yield return null;
		}

		// プレイヤーのスキル(単体)が発動した時のエフェクト
		private IEnumerator SkillSimpleDamage(object[] receive) {
			// receive is {position, element, strength}; strength is "small", "middle" or "large".
			// Any other element or strength leaves effect null, so nothing is shown and the
			// coroutine ends after one frame.
			Vector3 pos = (Vector3)receive[0];
			int element = (int)receive[1];
			string strength = (string)receive[2];
			GameObject effect = null;

			// Small hits reuse the plain attack prefabs; middle and large use skill-specific ones,
			// and large hits layer delayed sounds through ChainPlaySE.
			switch(element) {
			case 1:
				switch (strength) {
				case "small": 	// 小ダメージ
					AudioManager.Instance.PlaySE("skill_fire_simple");
					effect = Resources.Load("Scene/MainGame/Effect/SimpleFlame") as GameObject;
					break;
				case "middle": 	// 中ダメージ
					AudioManager.Instance.PlaySE("skill_fire_simple");
					effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleFlameMiddle") as GameObject;
					break;
				case "large": 	// 大ダメージ
					AudioManager.Instance.PlaySE("skill_fire_whole");
					// Two plays at the same moment, one second after the effect starts, because
					// the interval is 0.
					StartCoroutine(ChainPlaySE("skill_fire_simple", 2, 1.0f, 0f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleFlameLarge") as GameObject;
					break;
				}
				break;
			case 2:
				switch (strength) {
				case "small": 	// 小ダメージ
					AudioManager.Instance.PlaySE("skill_water_simple");
					effect = Resources.Load("Scene/MainGame/Effect/SimpleWater") as GameObject;
					break;
				case "middle": 	// 中ダメージ
					AudioManager.Instance.PlaySE("skill_water_simple");
					effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleWaterMiddle") as GameObject;
					break;
				case "large": 	// 大ダメージ
					StartCoroutine(ChainPlaySE("skill_water_simple", 4, 0f, 0.15f));
					StartCoroutine(ChainPlaySE("skill_water_whole", 2, 1.0f, 0f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleWaterLarge") as GameObject;
					break;
				}
				break;
			case 3:
				switch (strength) {
				case "small": 	// 小ダメージ
					AudioManager.Instance.PlaySE("skill_tree_simple");
					effect = Resources.Load("Scene/MainGame/Effect/SimpleTree") as GameObject;
					break;
				case "middle": 	// 中ダメージ
					AudioManager.Instance.PlaySE("skill_tree_simple");
					effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleTreeMiddle") as GameObject;
					break;
				case "large": 	// 大ダメージ
					AudioManager.Instance.PlaySE("smoke");
					StartCoroutine(ChainPlaySE("skill_tree_whole", 2, 1.0f, 0f));
					StartCoroutine(ChainPlaySE("star", 1, 2.0f, 0.1f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleTreeLarge") as GameObject;
					break;
				}
				break;
			case 4:
				switch (strength) {
				case "small": 	// 小ダメージ
					AudioManager.Instance.PlaySE("skill_light_simple");
					effect = Resources.Load("Scene/MainGame/Effect/SimpleHoly") as GameObject;
					break;
				case "middle": 	// 中ダメージ
					AudioManager.Instance.PlaySE("skill_light_simple");
					effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleHolyMiddle") as GameObject;
					break;
				case "large": 	// 大ダメージ
					StartCoroutine(ChainPlaySE("combo10", 3, 0f, 0.2f));
					StartCoroutine(ChainPlaySE("skill_light_simple", 2, 1.0f, 0f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleHolyLarge") as GameObject;
					break;
				}
				break;
			case 5:
				switch (strength) {
				case "small": 	// 小ダメージ
					AudioManager.Instance.PlaySE("skill_dark_simple");
					effect = Resources.Load("Scene/MainGame/Effect/SimpleDark") as GameObject;
					break;
				case "middle": 	// 中ダメージ
					AudioManager.Instance.PlaySE("skill_dark_simple");
					effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleDarkMiddle") as GameObject;
					break;
				case "large": 	// 大ダメージ
					StartCoroutine(ChainPlaySE("smoke", 1, 0f, 0f));
					// Five plays 0.26 seconds apart starting after one second, at about 1.0, 1.26,
					// 1.52, 1.78 and 2.04 seconds.
					StartCoroutine(ChainPlaySE("skill_dark_simple", 5, 1.0f, 0.26f));
					StartCoroutine(ChainPlaySE("skill_dark_whole", 5, 1.0f, 0.26f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleDarkLarge") as GameObject;
					break;
				}
				break;
			}
			// Sound coroutines were started above without waiting, so they keep playing on their
			// own schedule while this waits for the effect.
			if(effect != null) {
				// Only x and y from the caller are kept; the effect is shown at depth 4, as attack
				// hits are.
				pos = new Vector3(pos.x, pos.y, 4);
				GameObject instEffect = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
				yield return StartCoroutine(CheckEffectEnd(instEffect));
				StartCoroutine ("DestroyEffect", instEffect);
			}
			yield return null;
		}

		// プレイヤーのスキル(全体)が発動した時のエフェクト
		private IEnumerator SkillWholeDamage(object[] receive) {
			// receive is {element, strength}; there is no position because the effect is always
			// shown at one fixed point.
			int element = (int)receive[0];
			string strength = (string)receive[1];
			GameObject effect = null;
			
			// Same element and strength table as SkillSimpleDamage, with whole-screen prefabs; an
			// unmatched pair shows nothing.
			switch(element) {
			case 1:
				switch (strength) {
				case "small": 	// 小ダメージ
					StartCoroutine(ChainPlaySE("skill_fire_simple", 4, 0f, 0.1f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillWholeFlameSmall") as GameObject;
					break;
				case "middle": 	// 中ダメージ
					AudioManager.Instance.PlaySE("skill_fire_whole");
					StartCoroutine(ChainPlaySE("skill_fire_simple", 4, 0f, 0.1f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillWholeFlameMiddle") as GameObject;
					break;
				case "large": 	// 大ダメージ
					AudioManager.Instance.PlaySE("skill_fire_whole");
					StartCoroutine(ChainPlaySE("skill_fire_whole", 4, 1.1f, 0.1f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillWholeFlameLarge") as GameObject;
					break;
				}
				break;
			case 2:
				switch (strength) {
				case "small": 	// 小ダメージ
					StartCoroutine(ChainPlaySE("skill_water_simple", 3, 0f, 0.3f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillWholeWaterSmall") as GameObject;
					break;
				case "middle": 	// 中ダメージ
					AudioManager.Instance.PlaySE("skill_water_whole");
					StartCoroutine(ChainPlaySE("skill_water_simple", 3, 0f, 0.3f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillWholeWaterMiddle") as GameObject;
					break;
				case "large": 	// 大ダメージ
					AudioManager.Instance.PlaySE("water_whole");
					StartCoroutine(ChainPlaySE("skill_water_whole", 2, 1.1f, 0.1f));
					StartCoroutine(ChainPlaySE("skill_water_whole", 1, 2.1f, 0f));
					// Three plays 0.1 seconds apart starting at 3 seconds, after the two earlier
					// groups at 1.1 and 2.1 seconds.
					StartCoroutine(ChainPlaySE("skill_water_simple", 3, 3f, 0.1f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillWholeWaterLarge") as GameObject;
					break;
				}
				break;
			case 3:
				switch (strength) {
				case "small": 	// 小ダメージ
					StartCoroutine(ChainPlaySE("skill_tree_simple", 4, 0f, 0.1f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillWholeTreeSmall") as GameObject;
					break;
				case "middle": 	// 中ダメージ
					AudioManager.Instance.PlaySE("skill_tree_whole");
					StartCoroutine(ChainPlaySE("skill_tree_simple", 4, 0f, 0.2f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillWholeTreeMiddle") as GameObject;
					break;
				case "large": 	// 大ダメージ
					StartCoroutine(ChainPlaySE("smoke", 2, 0f, 0.9f));
					StartCoroutine(ChainPlaySE("skill_tree_simple", 5, 0f, 0.1f));
					StartCoroutine(ChainPlaySE("skill_tree_whole", 1, 1.1f, 0f));
					StartCoroutine(ChainPlaySE("star", 5, 2f, 0.1f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillWholeTreeLarge") as GameObject;
					break;
				}
				break;
			case 4:
				switch (strength) {
				case "small": 	// 小ダメージ
					AudioManager.Instance.PlaySE("skill_light_whole");
					effect = Resources.Load("Scene/MainGame/Effect/SkillWholeHolySmall") as GameObject;
					break;
				case "middle": 	// 中ダメージ
					AudioManager.Instance.PlaySE("skill_light_whole");
					StartCoroutine(ChainPlaySE("skill_light_simple", 2, 0f, 0.3f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillWholeHolyMiddle") as GameObject;
					break;
				case "large": 	// 大ダメージ
					StartCoroutine(ChainPlaySE("combo10", 4, 0f, 0.15f));
					StartCoroutine(ChainPlaySE("skill_light_whole", 2, 1.0f, 0f));
					StartCoroutine(ChainPlaySE("skill_light_simple", 5, 1.0f, 0.1f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillWholeHolyLarge") as GameObject;
					break;
				}
				break;
			case 5:
				switch (strength) {
				case "small": 	// 小ダメージ
					AudioManager.Instance.PlaySE("skill_dark_whole");
					effect = Resources.Load("Scene/MainGame/Effect/SkillWholeDarkSmall") as GameObject;
					break;
				case "middle": 	// 中ダメージ
					AudioManager.Instance.PlaySE("skill_dark_whole");
					StartCoroutine(ChainPlaySE("skill_dark_simple", 3, 0f, 0.2f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillWholeDarkMiddle") as GameObject;
					break;
				case "large": 	// 大ダメージ
					StartCoroutine(ChainPlaySE("smoke", 2, 0f, 0f));
					StartCoroutine(ChainPlaySE("skill_dark_simple", 5, 1.0f, 0.25f));
					StartCoroutine(ChainPlaySE("skill_dark_whole", 5, 1.0f, 0.25f));
					StartCoroutine(ChainPlaySE("skill_dark_simple", 2, 2.5f, 0.05f));
					StartCoroutine(ChainPlaySE("skill_dark_whole", 2, 2.5f, 0.05f));
					effect = Resources.Load("Scene/MainGame/Effect/SkillWholeDarkLarge") as GameObject;
					break;
				}
				break;
			}
			if(effect != null) {
				// Fixed position, slightly below the point that whole-attack projectiles aim at.
				Vector3 pos = new Vector3(0f, 2.7f, 4);
				GameObject instEffect = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
				yield return StartCoroutine(CheckEffectEnd(instEffect));
				StartCoroutine ("DestroyEffect", instEffect);
			}
			yield return null;
		}

		// プレイヤーのスキルを受けて、ディレイターン延長
		private IEnumerator SkillDelayTurn(object[] receive) {
			// receive holds only the position; a caller that yields on this waits for the effect's
			// lifetime.
			Vector3 pos = (Vector3)receive[0];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/SkillDelayTurn") as GameObject;
			GameObject instEffect = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			yield return StartCoroutine(CheckEffectEnd(instEffect));
			StartCoroutine ("DestroyEffect", instEffect);
		}
		
		// プレイヤーのスキルによる毒ダメージ
		private IEnumerator SkillWholePoison(object[] receive) {
			// receive holds only the position; the smoke sound plays once, when the effect
			// appears.
			Vector3 pos = (Vector3)receive[0];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/Poison") as GameObject;
			GameObject instEffect = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			AudioManager.Instance.PlaySE("smoke");
			yield return StartCoroutine(CheckEffectEnd(instEffect));
			StartCoroutine ("DestroyEffect", instEffect);
		}

		// プレイヤーのスキルによるパネル変化
		private IEnumerator SkillPanelChange(object[] receive) {
			// receive holds only the position; the coroutine returns after one frame while the
			// effect ends on its own.
			Vector3 pos = (Vector3)receive[0];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/PanelChange") as GameObject;
			GameObject instEffect = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			StartCoroutine ("DestroyEffect", instEffect);
			yield return null;
		}
		
		// プレイヤーのスキルによるパネルリセット
		private IEnumerator SkillPanelReset(object[] receive) {
			// Same pattern as SkillPanelChange, with the panel reset prefab.
			Vector3 pos = (Vector3)receive[0];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/PanelReset") as GameObject;
			GameObject instEffect = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			StartCoroutine ("DestroyEffect", instEffect);
			yield return null;
		}

		// エフェクトの終了と同時に削除
		private IEnumerator DestroyEffect(GameObject target) {
			// Needs a ParticleSystem on the root of the effect. The wait is the particle start
			// lifetime, not the emitter's duration.
			float lifeTime = target.particleSystem.startLifetime;
			yield return new WaitForSeconds(lifeTime);
			// Destroying the object also destroys any children parented to it.
			Destroy(target);
		}

		// エフェクトの終了を待つ
		private IEnumerator CheckEffectEnd(GameObject target) {
			// Same timing as DestroyEffect, but the object is left in place; callers that need it
			// gone start DestroyEffect afterwards.
			float lifeTime = target.particleSystem.startLifetime;
			yield return new WaitForSeconds(lifeTime);
		}

		// SEを多重再生
		private IEnumerator ChainPlaySE(string name, int num , float delay, float interval) {
			// Values of 0.01 seconds or less count as no delay, so the first play happens in the
			// same frame.
			if(delay > 0.01f) {
				yield return new WaitForSeconds(delay);
			}
			// For example, num 3, delay 0 and interval 0.3 play at 0, 0.3 and 0.6 seconds, then
			// wait 0.3 more before ending.
			for(int i = 0; i < num; i++) {
				AudioManager.Instance.PlaySE(name);
				// With an interval of 0.01 or less, all num plays happen in the same frame.
				if(interval > 0.01f) {
					yield return new WaitForSeconds(interval);
				}
			}
			// Adds one frame before the coroutine ends, even when num is 0.
			yield return null;
		}
	}
}
