/*
 * Spawns and removes the battle's particle effects and plays their sounds, picked by element
 * numbers 1 to 5 and, for skills, by a strength string. Init caches a projectile, a single-hit and
 * an all-enemy prefab for each element the party holds. Play either launches an element projectile
 * or starts one of the private coroutines by name with the given object array. For a projectile,
 * iTween flies it to the target, then calls SimpleAttack or WholeAttack by name, which spawn the
 * hit effect and apply enemy damage. DestroyEffect removes most spawned objects after their root
 * particle lifetime, but charge-level and skill-ready effects stay parented to their object until
 * later calls remove them. PlayerFirstAction creates or updates the tagged attack-number texts
 * from BattleManager data, and FirstActionScaleUp then animates them and waits for every animation
 * to end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Maingame
{
	/// <summary>
	/// エフェクト管理.
	/// </summary>
	public class EffectManager : MonoBehaviour
	{
		/// <summary>
		/// バトルマネージャー（インスペクターにて設定）.
		/// </summary>
		[SerializeField]
		private GameObject objBattleManager;

		/// <summary>
		/// エフェクト攻撃数字（インスペクターにて設定）.
		/// </summary>
		[SerializeField]
		private GameObject objEffectAttackText;

		/// <summary>
		/// バトルマネージャー用.
		/// </summary>
		private BattleManager battleManager;

		/// <summary>
		/// 先頭エフェクト.
		/// </summary>
		private Dictionary<int, GameObject> objBeforeEffect = new Dictionary<int, GameObject>();

		/// <summary>
		/// 単体攻撃エフェクト.
		/// </summary>
		private Dictionary<int, GameObject> objSimpleEffect = new Dictionary<int, GameObject>();

		/// <summary>
		/// 全体攻撃エフェクト.
		/// </summary>
		private Dictionary<int, GameObject> objWholeEffect = new Dictionary<int, GameObject>();

		/// <summary>
		/// Awake this instance.
		/// </summary>
		private void Awake()
		{
			// Resolved once in Awake from the inspector-assigned object. PlayerFirstAction and
			// FirstActionScaleUp read battleManager, so the referenced object must carry a
			// BattleManager component before either runs.
			this.battleManager = this.objBattleManager.GetComponent<BattleManager>();
		}

		/// <summary>
		/// 初期処理.
		/// </summary>
		/// <param name="players">プレイヤーリスト.</param>
		public void Init(Dictionary<int, Player> players)
		{
			// Collects each distinct nonzero element across all players' main and sub elements, so
			// each element's prefabs load once; zero is skipped. Example: players with (1, 3) and
			// (3, 0) give the list [1, 3].
			List<int> elements = new List<int>();

			foreach (Player player in players.Values) {
				int mainElement = player.ElementMain;
				int subElement = player.ElementSub;

				if (mainElement != 0 && elements.Contains(mainElement) == false) {
					elements.Add(mainElement);
				}

				if (subElement != 0 && elements.Contains(subElement) == false) {
					elements.Add(subElement);
				}
			}

			// Each element 1 to 5 loads three prefabs into the three dictionaries under the same
			// key, and values outside 1 to 5 load nothing. Dictionary.Add throws on an existing
			// key, so a second Init on the same instance throws for any element already stored.
			// Lookups in BeforeEffect, SimpleAttack and WholeAttack need their element to have
			// been loaded here.
			foreach (int element in elements) {
				switch (element) {
					case 1:
					{
						GameObject objBeforeEffectRed = Resources.Load("Scene/MainGame/Effect/BeforeEffectRed") as GameObject;
						GameObject objSimpleEffectRed = Resources.Load("Scene/MainGame/Effect/SimpleFlame") as GameObject;
						GameObject objWholeEffectRed = Resources.Load("Scene/MainGame/Effect/WholeFlame") as GameObject;

						this.objBeforeEffect.Add(1, objBeforeEffectRed);
						this.objSimpleEffect.Add(1, objSimpleEffectRed);
						this.objWholeEffect.Add(1, objWholeEffectRed);
						break;
					}

					case 2:
					{
						GameObject objBeforeEffectBlue = Resources.Load("Scene/MainGame/Effect/BeforeEffectBlue") as GameObject;
						GameObject objSimpleEffectBlue = Resources.Load("Scene/MainGame/Effect/SimpleWater") as GameObject;
						GameObject objWholeEffectBlue = Resources.Load("Scene/MainGame/Effect/WholeWater") as GameObject;

						this.objBeforeEffect.Add(2, objBeforeEffectBlue);
						this.objSimpleEffect.Add(2, objSimpleEffectBlue);
						this.objWholeEffect.Add(2, objWholeEffectBlue);
						break;
					}

					case 3:
					{
						GameObject objBeforeEffectGreen = Resources.Load("Scene/MainGame/Effect/BeforeEffectGreen") as GameObject;
						GameObject objSimpleEffectGreen = Resources.Load("Scene/MainGame/Effect/SimpleTree") as GameObject;
						GameObject objWholeEffectGreen = Resources.Load("Scene/MainGame/Effect/WholeTree") as GameObject;

						this.objBeforeEffect.Add(3, objBeforeEffectGreen);
						this.objSimpleEffect.Add(3, objSimpleEffectGreen);
						this.objWholeEffect.Add(3, objWholeEffectGreen);
						break;
					}

					case 4:
					{
						GameObject objBeforeEffectYellow = Resources.Load("Scene/MainGame/Effect/BeforeEffectYellow") as GameObject;
						GameObject objSimpleEffectYellow = Resources.Load("Scene/MainGame/Effect/SimpleHoly") as GameObject;
						GameObject objWholeEffectYellow = Resources.Load("Scene/MainGame/Effect/WholeHoly") as GameObject;

						this.objBeforeEffect.Add(4, objBeforeEffectYellow);
						this.objSimpleEffect.Add(4, objSimpleEffectYellow);
						this.objWholeEffect.Add(4, objWholeEffectYellow);
						break;
					}

					case 5:
					{
						GameObject objBeforeEffectPurple = Resources.Load("Scene/MainGame/Effect/BeforeEffectPurple") as GameObject;
						GameObject objSimpleEffectPurple = Resources.Load("Scene/MainGame/Effect/SimpleDark") as GameObject;
						GameObject objWholeEffectPurple = Resources.Load("Scene/MainGame/Effect/WholeDark") as GameObject;

						this.objBeforeEffect.Add(5, objBeforeEffectPurple);
						this.objSimpleEffect.Add(5, objSimpleEffectPurple);
						this.objWholeEffect.Add(5, objWholeEffectPurple);
						break;
					}

				}
			}
		}

		/// <summary>
		/// エフェクト再生.
		/// </summary>
		/// <param name="methodName">メソッド名の文字列.</param>
		/// <param name="beforeEffectFlag">先頭エフェクトあるか.</param>
		/// <param name="receive">メソッドに渡したい引数.</param>
		public IEnumerator Play(string methodName, bool beforeEffectFlag, object[] receive)
		{
			// With the flag set, receive[0] picks the whole or single branch, and the call only
			// spawns the projectile through BeforeEffect. The coroutine then ends without
			// yielding, so a caller waiting on Play resumes before the hit lands. The damage is
			// applied later, when iTween calls methodName on arrival.
			if (beforeEffectFlag == true) {
				bool wholeFlag = (bool)receive[0];

				if (wholeFlag == true) {
					// 全体攻撃
					Player attacker = (Player)receive[1];
					// Expected layout: receive[1] is the attacking Player, and receive[2] is a
					// list whose entries are object arrays of enemy, damage and element, the same
					// list WholeAttack later walks. The empty list created here is replaced by the
					// cast on the next line.
					List<object[]> targets = new List<object[]>();
					targets = (List<object[]>)receive[2];
					int element = 0;

					// Takes the element from the first entry only; the break ends the loop after
					// one pass. An empty list leaves element at 0, a key Init never stores.
					foreach (object[] tgt in targets) {
						element = (int)tgt[2];
						break;
					}

					//全体攻撃は先頭の敵の属性で
					object[] sendObject = new object[1];
					// The array holds only the list, so WholeAttack finds it at index 0.
					sendObject[0] = targets;

					Vector3 startPos = attacker.transform.position;
					// The all-enemy projectile flies to this fixed point instead of to any enemy's
					// position.
					Vector3 targetPos = new Vector3(0f, 2.8f, 4f);
					this.BeforeEffect(startPos, targetPos, element, methodName, sendObject);
				} else {
					// 単体攻撃
					Player attacker = (Player)receive[1];
					// Expected layout for a single hit: receive[1] attacker, receive[2] Enemy,
					// receive[3] int damage, receive[4] int element; each cast throws if the boxed
					// type differs. The values are repacked in the order SimpleAttack reads them
					// by index.
					Enemy target = (Enemy)receive[2];
					int damage = (int)receive[3];
					int element = (int)receive[4];

					object[] sendObject = new object[4];
					sendObject[0] = attacker;
					sendObject[1] = target;
					sendObject[2] = damage;
					sendObject[3] = element;

					Vector3 startPos = attacker.transform.position;
					// Keeps the enemy's x and y but forces z to 4, the same depth at which
					// SimpleAttack spawns its hit effect.
					Vector3 targetPos = new Vector3(target.transform.position.x, target.transform.position.y, 4f);

					this.BeforeEffect(startPos, targetPos, element, methodName, sendObject);
				}
			} else {
				// Without the flag, methodName must name a coroutine on this component. A
				// non-empty receive is passed whole as its single object[] argument, and the
				// caller waits until that coroutine finishes; an empty array starts the method
				// with no argument.
				if (receive.Length > 0) {
					// 引数あり
					yield return StartCoroutine(methodName, receive);
				} else {
					// 引数なし
					yield return StartCoroutine(methodName);
				}
			}
		}

		/// <summary>
		/// 先頭エフェクト再生.
		/// </summary>
		/// <param name="startPos">開始位置.</param>
		/// <param name="targetPos">終了位置.</param>
		/// <param name="element">属性.</param>
		/// <param name="nextMethodName">次に呼び出すメソッド名.</param>
		/// <param name="receive">メソッドに渡したい引数.</param>
		private void BeforeEffect(Vector3 startPos, Vector3 targetPos, int element, string nextMethodName, object[] receive)
		{
			Vector3[] path = new Vector3[2];
			// The prefab comes from the cache Init fills, so element must be one of the elements
			// loaded there.
			GameObject obj = Instantiate(this.objBeforeEffect[element], startPos, Quaternion.identity) as GameObject;
			// A fixed 0.2 offset whose sign follows the direction of travel. Example: start x 1
			// and target x -1 give -0.2, so the first path point lands at x -0.8, on the
			// attacker's side of the target.
			float randomX = targetPos.x < startPos.x ? -0.2f : 0.2f;

			// The launch sound depends on the name of the method called on arrival and on the
			// element. Any other method name, or an element outside 1 to 5, plays no sound.
			if (nextMethodName == "SimpleAttack") {
				switch (element) {
					case 1: SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("fire_simple");  break;
					case 2: SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("water_simple"); break;
					case 3: SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("tree_simple");  break;
					case 4: SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("light_simple"); break;
					case 5: SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("dark_simple");  break;
					default: break;
				}
			} else if (nextMethodName == "WholeAttack") {
				switch (element) {
					case 1: SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("fire_whole");  break;
					case 2: SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("water_whole"); break;
					case 3: SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("tree_whole");  break;
					case 4: SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("light_whole"); break;
					case 5: SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("dark_whole");  break;
					default: break;
				}
			}

			// A two-point path. The projectile first passes a point 0.6 above the target, 0.2
			// lower in z and shifted back toward the attacker by randomX, then ends 0.2 below the
			// target point.
			path[0].Set(targetPos.x - randomX, targetPos.y + 0.6f, targetPos.z - 0.2f);
			path[1].Set(targetPos.x, targetPos.y - 0.2f, targetPos.z);

			// iTween moves the projectile linearly along the path in 0.5 seconds, then invokes
			// nextMethodName on this GameObject with receive as its one argument. Unity's message
			// dispatch reaches the private SimpleAttack and WholeAttack by name, so renaming
			// either breaks this link.
			iTween.MoveTo(obj, iTween.Hash(
				"path"           , path,
				"time"           , 0.5f,    // 移動時間（秒）
				"easetype"       , iTween.EaseType.linear,
				"oncomplete"     , nextMethodName,
				"oncompletetarget", this.gameObject,
				"oncompleteparams", receive
			));

			// The projectile's removal timer starts at spawn and waits its particle startLifetime,
			// independent of the 0.5 second flight.
			StartCoroutine("DestroyEffect", obj);
		}

		/// <summary>
		/// 単体攻撃エフェクト再生.
		/// </summary>
		/// <param name="receive">エネミー.</param>
		private void SimpleAttack(object[] receive)
		{
			// receive is the array built by Play's single branch; index 0, the attacker, is not
			// read here.
			Enemy target = (Enemy)receive[1];
			int damage = (int)receive[2];
			int element = (int)receive[3];
			// One random value in [-0.5, 0.5] shifts both x and y, so the hit lands on a diagonal
			// around the enemy. Example: rnd 0.3 moves the effect 0.3 right and 0.3 up.
			float rnd = UnityEngine.Random.Range(-0.5f, 0.5f);
			Vector3 pos = new Vector3(target.transform.position.x + rnd, target.transform.position.y + rnd, 4f);

			GameObject objEffect = Instantiate(this.objSimpleEffect[element], pos, this.objSimpleEffect[element].transform.rotation) as GameObject;
			// Damage is applied in the same frame the hit effect appears, with the element passed
			// on to Enemy.Damage.
			target.Damage(damage, element);
			StartCoroutine("DestroyEffect", objEffect);
		}

		/// <summary>
		/// 全体攻撃エフェクト再生.
		/// </summary>
		/// <param name="receive">エネミーリスト.</param>
		private void WholeAttack(object[] receive)
		{
			List<object[]> targets = new List<object[]>();
			// receive[0] is the list Play packed; the empty list created above is discarded.
			targets = (List<object[]>)receive[0];
			int element = 0;

			// As in Play, only the first entry's element is used, both for the effect prefab and
			// for every enemy's damage below.
			foreach (object[] tgt in targets) {
				element = (int)tgt[2];
				break;
			}

			// The all-enemy effect spawns at a fixed point rather than at any enemy.
			Vector3 pos = new Vector3(0f, 2f, 4f);
			GameObject objEffect = Instantiate(this.objWholeEffect[element], pos, this.objWholeEffect[element].transform.rotation) as GameObject;

			// Each entry is an object array of Enemy, int damage and element, and every listed
			// enemy takes its own damage value with the first entry's element.
			foreach (object[] tgt in targets) {
				Enemy enemy = (Enemy)tgt[0];
				int damage = (int)tgt[1];
				enemy.Damage(damage, element);
			}

			StartCoroutine("DestroyEffect", objEffect);
		}

		/// <summary>
		/// 先頭アクションをプレイヤーのアタックに表示.
		/// </summary>
		/// <param name="comboData">コンボ情報.</param>
		public IEnumerator PlayerFirstAction(Dictionary<int, Dictionary<string, int>> comboData)
		{
			// 先頭アクションは1つのみのはず（複数あってもある 1つだけ表示する）

			// シーン内のエフェクト攻撃数字を取得
			GameObject[] efAttackTexts = GameObject.FindGameObjectsWithTag("EffectAttackText");

			// 先頭アクション情報取得
			Dictionary<int, Dictionary<string, object>> getData = this.battleManager.GetFirstActionData(comboData);

			// 先頭アクションあるならば
			if (getData.Count > 0) {
				// 複数あっても1個出すのでforeach
				foreach (var data in getData) {
					// Each value must box exactly the expected type, or its cast throws: int for
					// attack and element, float for rate, bool for main_flag and Vector3 for pos.
					// idx is matched against the existing texts' Index to decide between update
					// and create.
					int idx = data.Key;
					int atk = (int)data.Value["attack"];
					float rate = (float)data.Value["rate"];
					int element = (int)data.Value["element"];
					bool mainFlag = (bool)data.Value["main_flag"];
					Vector3 pos = (Vector3)data.Value["pos"];

					// The aura and any newly created text sit 0.1 lower in z than the position
					// BattleManager supplied.
					pos = new Vector3(pos.x, pos.y, pos.z - 0.1f);

					GameObject effect;

					// Elements outside 1 to 5 fall back to the red aura.
					switch (element) {
						case 1:  effect = Resources.Load("Scene/MainGame/Effect/CharaAuraRed") as GameObject;    break;
						case 2:  effect = Resources.Load("Scene/MainGame/Effect/CharaAuraBlue") as GameObject;   break;
						case 3:  effect = Resources.Load("Scene/MainGame/Effect/CharaAuraGreen") as GameObject;  break;
						case 4:  effect = Resources.Load("Scene/MainGame/Effect/CharaAuraYellow") as GameObject; break;
						case 5:  effect = Resources.Load("Scene/MainGame/Effect/CharaAuraPurple") as GameObject; break;
						default: effect = Resources.Load("Scene/MainGame/Effect/CharaAuraRed") as GameObject;    break;
					}

					bool actionFlag = false;

					// efAttackTexts was found before the loop, so a text created for one entry is
					// not in the array. A later entry with the same idx creates a second text
					// instead of updating the first.
					if (efAttackTexts.Length > 0) {
						foreach (GameObject obj in efAttackTexts) {
							EffectAttackText atkText = obj.GetComponent<EffectAttackText>();

							// A matching text is updated through SetColor and ChangeNum, and atk
							// is not passed on this path. The aura still plays at pos, and the
							// break stops the search at the first match.
							if (idx == atkText.Index) {
								// 現在値を変更し、次のランクなら次の属性カラーにする
								atkText.SetColor(element);
								atkText.ChangeNum(rate, mainFlag);
								actionFlag = true;

								// エフェクト生成
								GameObject effectTarget = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
								StartCoroutine("DestroyEffect", effectTarget);

								break;
							}
						}
					}

					// No text matched, so a new one is created under the UILayout-tagged object,
					// which must exist. It gets its index, element and color, and then the full
					// attack, rate and flag through SetNum.
					if (actionFlag == false) {
						// 変更対象がないならば表示する
						GameObject objUILayout = GameObject.FindGameObjectWithTag("UILayout");
						GameObject obj = Instantiate(this.objEffectAttackText, pos, this.objEffectAttackText.transform.rotation) as GameObject;
						obj.transform.parent = objUILayout.transform;

						EffectAttackText atkText = obj.GetComponent<EffectAttackText>();
						atkText.Index = idx;								// インデックス番号
						atkText.Element = element;							// 属性
						atkText.SetColor(element);							// 色
						atkText.SetNum(atk, rate, mainFlag);

						// エフェクト生成
						GameObject effectTarget = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
						StartCoroutine("DestroyEffect", effectTarget);
					}
				}
			}

			// Yielding a value that is not a yield instruction waits one frame before the
			// coroutine ends.
			yield return true;
		}

		/// <summary>
		/// 先頭アクションを合算表示して拡大.
		/// </summary>
		/// <param name="comboData">コンボ情報.</param>
		public IEnumerator FirstActionScaleUp(Dictionary<int, Dictionary<string, int>> comboData)
		{
			// 先頭アクションは1つのみのはず（複数あってもある 1つだけ表示する）
			GameObject[] efAttackTexts = GameObject.FindGameObjectsWithTag("EffectAttackText");

			// The count sound plays once for the whole batch, and only if at least one text
			// exists.
			if (efAttackTexts.Length > 0) {
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("damage_count");
			}

			foreach (GameObject obj in efAttackTexts) {
				EffectAttackText atkText = obj.GetComponent<EffectAttackText>();

				// Each text animates from its current AtkNum to AtkNum times the rate
				// BattleManager returns for the text's element, with 1.0f as the third argument.
				// Example: AtkNum 200 and rate 1.5 animate toward 300.
				float scaleUpRate = this.battleManager.GetScaleUpRate(comboData, atkText.Element);
				atkText.ScaleUpAnimation(atkText.AtkNum, atkText.AtkNum * scaleUpRate, 1.0f);
			}

			// 拡大アニメーション終了まで待つ
			yield return StartCoroutine("ScaleUpEndWait");
		}

		/// <summary>
		/// 拡大アニメーション終了まで待つ.
		/// </summary>
		private IEnumerator ScaleUpEndWait()
		{
			// Looks the texts up again and polls them one after another, once per frame. Texts
			// that have already finished pass at once, so the wait ends only when every text
			// reports ScaleAnimEnd.
			GameObject[] efAttackTexts = GameObject.FindGameObjectsWithTag("EffectAttackText");

			foreach (GameObject obj in efAttackTexts) {
				EffectAttackText atkText = obj.GetComponent<EffectAttackText>();

				while (atkText.ScaleAnimEnd == false) {
					yield return null;
				}
			}
		}

		/// <summary>
		/// パネル連鎖のエフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator PanelChain(object[] receive)
		{
			// receive holds the position, then the element; elements outside 1 to 5 use the red
			// flash, and the link sound plays on every call.
			Vector3 pos = (Vector3)receive[0];
			int element = (int)receive[1];
			GameObject effect;

			switch (element) {
				case 1:  effect = Resources.Load("Scene/MainGame/Effect/PanelChainFlashRed") as GameObject;    break;
				case 2:  effect = Resources.Load("Scene/MainGame/Effect/PanelChainFlashBlue") as GameObject;   break;
				case 3:  effect = Resources.Load("Scene/MainGame/Effect/PanelChainFlashGreen") as GameObject;  break;
				case 4:  effect = Resources.Load("Scene/MainGame/Effect/PanelChainFlashYellow") as GameObject; break;
				case 5:  effect = Resources.Load("Scene/MainGame/Effect/PanelChainFlashPurple") as GameObject; break;
				default: effect = Resources.Load("Scene/MainGame/Effect/PanelChainFlashRed") as GameObject;    break;
			}

			GameObject obj = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("link");

			StartCoroutine("DestroyEffect", obj);

			yield return null;
		}

		/// <summary>
		/// パネルチャージのエフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator PanelCharge(object[] receive)
		{
			// receive holds the panel object, a charge level and a flag for the circle effect.
			// Only levels 1 to 3 choose a prefab; any other level leaves effect null, so the level
			// effects below are left untouched.
			GameObject objPanel = (GameObject)receive[0];
			int level = (int)receive[1];
			bool circleFlag = (bool)receive[2];
			GameObject effect = null;

			switch (level) {
				case 1: effect = Resources.Load("Scene/MainGame/Effect/ChargeLevel1") as GameObject; break;
				case 2: effect = Resources.Load("Scene/MainGame/Effect/ChargeLevel2") as GameObject; break;
				case 3: effect = Resources.Load("Scene/MainGame/Effect/ChargeLevel3") as GameObject; break;
			}

			// 魔法陣
			if (circleFlag == true) {
				// エフェクトロード
				GameObject chargeCircle = Resources.Load("Scene/MainGame/Effect/ChargeCircle") as GameObject;

				// エフェクト生成
				GameObject instChargeCircle = Instantiate(chargeCircle, objPanel.transform.position, chargeCircle.transform.rotation) as GameObject;
				// The circle is parented to the panel so it follows it, and is destroyed after its
				// particle lifetime.
				instChargeCircle.transform.parent = objPanel.transform;
				instChargeCircle.particleSystem.Play();
				StartCoroutine(DestroyEffect(instChargeCircle));
			}

			// 連続で同じエフェクトが表示して大変なので連続可能にする
			if (effect != null) {
				// Keeps at most one level effect on the panel. The current level's effect is added
				// only if no child of that name exists, and the other two levels' effects are
				// destroyed. The names rely on Instantiate appending (Clone) to the prefab name.
				// Example: level 2 removes ChargeLevel1(Clone) and ChargeLevel3(Clone), and adds
				// ChargeLevel2(Clone) if absent.
				for (int level2 = 1; level2 <= 3; level2++) {
					// 次のレベルなら表示
					string effectName = "ChargeLevel" + level2.ToString() + "(Clone)";

					if (level2 == level) {
						if (objPanel.transform.FindChild(effectName) == null) {
							// Level effects get no DestroyEffect timer; they stay until a later
							// call switches level or the panel itself is destroyed.
							GameObject instEffect = Instantiate(effect, objPanel.transform.position, effect.transform.rotation) as GameObject;
							instEffect.transform.parent = objPanel.transform;
							instEffect.particleSystem.Play();
						}
					} else {
						if (objPanel.transform.FindChild(effectName) != null) {
							GameObject childEffect = objPanel.transform.FindChild(effectName).gameObject;

							if (childEffect != null) {
								Destroy(childEffect);
							}
						}
					}
				}
			}

			yield return null;
		}

		/// <summary>
		/// パネル消去のエフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator PanelVanish(object[] receive)
		{
			// receive holds the position, then the element; elements outside 1 to 5 use the red
			// prefab.
			Vector3 pos = (Vector3)receive[0];
			int element = (int)receive[1];
			GameObject effect;

			switch (element) {
				case 1:  effect = Resources.Load("Scene/MainGame/Effect/PanelVanishRed") as GameObject;    break;
				case 2:  effect = Resources.Load("Scene/MainGame/Effect/PanelVanishBlue") as GameObject;   break;
				case 3:  effect = Resources.Load("Scene/MainGame/Effect/PanelVanishGreen") as GameObject;  break;
				case 4:  effect = Resources.Load("Scene/MainGame/Effect/PanelVanishYellow") as GameObject; break;
				case 5:  effect = Resources.Load("Scene/MainGame/Effect/PanelVanishPurple") as GameObject; break;
				default: effect = Resources.Load("Scene/MainGame/Effect/PanelVanishRed") as GameObject;    break;
			}

			GameObject obj = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			StartCoroutine("DestroyEffect", obj);

			yield return null;
		}

		/// <summary>
		/// パネル移動の残像エフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator PanelTrail(object[] receive)
		{
			Vector3 pos = (Vector3)receive[0];
			GameObject objPanel = (GameObject)receive[1];
			GameObject effect;

			effect = Resources.Load("Scene/MainGame/Effect/StarTrail") as GameObject;

			// エフェクト生成
			GameObject obj = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			// Parenting to receive[1], the panel, makes the trail follow the panel as it moves
			// until DestroyEffect removes it.
			obj.transform.parent = objPanel.transform;
			obj.particleSystem.Play();

			StartCoroutine("DestroyEffect", obj);
			yield return null;
		}

		/// <summary>
		/// パネルロック終了のエフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator PanelLockEnd(object[] receive)
		{
			Vector3 pos = (Vector3)receive[0];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/PanelLockEnd") as GameObject;

			// エフェクト生成
			GameObject obj = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			StartCoroutine("DestroyEffect", obj);
			yield return null;
		}

		/// <summary>
		/// ゲージ回復のエフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator GaugeHeal(object[] receive)
		{
			// receive holds the current and target gauge scale x, then the gauge position; the
			// first two casts require boxed floats, not doubles or ints.
			float nowScaleX = (float)receive[0];
			float afterScaleX = (float)receive[1];
			Vector3 gaugePos = (Vector3)receive[2];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/GaugeHeal") as GameObject;

			// Maps a gauge scale linearly onto x from -2.74 to 2.95: the scale divided by 142.1
			// gives a fraction of the 5.69 span. Example: nowScaleX 71.05 gives 0.5 and x = -2.74
			// + 2.845 = 0.105, while 142.1 gives 2.95.
			float distance = Mathf.Abs(-2.74f) + Mathf.Abs(2.95f);
			float nowPercent = nowScaleX / 142.1f;
			float afterPercent = afterScaleX / 142.1f;
			float nowPosX = -2.74f + distance * nowPercent;
			float afterPosX = -2.74f + distance * afterPercent;

			// Both points keep the gauge's y and sit 0.1 lower in z than the gauge. The effect
			// then tweens from the first to the second over 1.0 second.
			Vector3 instPos = new Vector3(nowPosX, gaugePos.y, gaugePos.z - 0.1f);
			Vector3 destPos = new Vector3(afterPosX, gaugePos.y, gaugePos.z - 0.1f);

			// エフェクト生成
			GameObject obj = Instantiate(effect, instPos, effect.transform.rotation) as GameObject;

			// 今のゲージの位置から移動
			iTween.MoveTo(obj, destPos, 1.0f);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("recover");

			// 消滅まで待つ
			yield return StartCoroutine(CheckEffectEnd(obj));
			// The caller's wait ends after one particle lifetime. DestroyEffect then waits a
			// second lifetime before removing the object.
			StartCoroutine("DestroyEffect", obj);
		}

		/// <summary>
		/// ゲージダメージのエフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator GaugeDamage(object[] receive)
		{
			// Uses the same x mapping as GaugeHeal, but the effect stays at the current gauge
			// position. Example: nowScaleX 0 places it at x -2.74.
			float nowScaleX = (float)receive[0];
			Vector3 gaugePos = (Vector3)receive[1];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/GaugeDamage") as GameObject;

			float distance = Mathf.Abs(-2.74f) + Mathf.Abs(2.95f);
			float nowPercent = nowScaleX / 142.1f;
			float nowPosX = -2.74f + distance * nowPercent;

			Vector3 instPos = new Vector3(nowPosX, gaugePos.y, gaugePos.z - 0.1f);

			// エフェクト生成
			GameObject obj = Instantiate(effect, instPos, effect.transform.rotation) as GameObject;
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("damage");

			// 消滅まで待つ
			yield return StartCoroutine(CheckEffectEnd(obj));
			// As in GaugeHeal, the caller waits one lifetime, and the object is removed one
			// lifetime after that.
			StartCoroutine("DestroyEffect", obj);
		}

		/// <summary>
		/// ドロップマネー獲得のエフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator DropMoney(object[] receive)
		{
			// receive[0] is the spawn position. The coroutine ends after one frame while the
			// effect plays on its own removal timer.
			Vector3 pos = (Vector3)receive[0];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/DropMoney") as GameObject;

			// エフェクト生成
			GameObject obj = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			StartCoroutine("DestroyEffect", obj);
			yield return null;
		}

		/// <summary>
		/// スキル発動準備完了のエフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator SkillReady(object[] receive)
		{
			// receive[0] is the party character's object. The name check keeps repeated calls from
			// stacking copies, and the skill_ok sound plays only when a new effect is created; the
			// effect has no timer, and SkillEnd removes it.
			GameObject objMain = (GameObject)receive[0];

			if (objMain.gameObject.transform.FindChild("SkillReady(Clone)") == null) {
				GameObject effect = Resources.Load("Scene/MainGame/Effect/SkillReady") as GameObject;
				GameObject obj = Instantiate(effect, objMain.transform.position, effect.transform.rotation) as GameObject;
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_ok");
				obj.transform.parent = objMain.transform;
			}
			yield return null;
		}

		/// <summary>
		/// スキル発動可能常時だす.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator SkillExecutable(object[] receive)
		{
			GameObject objMain = (GameObject)receive[0];

			// Uses the same name guard as SkillReady but plays no sound; the effect stays until
			// SkillEnd removes it.
			if (objMain.gameObject.transform.FindChild("SkillExecutable(Clone)") == null) {
				GameObject effect = Resources.Load("Scene/MainGame/Effect/SkillExecutable") as GameObject;
				GameObject obj = Instantiate(effect, objMain.transform.position, effect.transform.rotation) as GameObject;
				obj.transform.parent = objMain.transform;
			}
			yield return null;
		}

		/// <summary>
		/// スキル発動のエフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator SkillInvoke(object[] receive)
		{
			Vector3 pos = (Vector3)receive[0];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/SkillInvoke") as GameObject;

			// エフェクト生成
			GameObject obj = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill");

			// The caller waits one particle lifetime, and only then does the object's own removal
			// timer start.
			yield return StartCoroutine(CheckEffectEnd(obj));
			StartCoroutine("DestroyEffect", obj);
		}

		/// <summary>
		/// パーティーキャラが持つスキル発動可能・発動可能常時エフェクトを削除.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator SkillEnd(object[] receive)
		{
			// Removes both persistent skill effects from the given object if present. A missing
			// one is skipped, so the call can run when neither exists.
			GameObject obj = (GameObject)receive[0];

			if (obj.transform.FindChild("SkillReady(Clone)") != null) {
				Destroy(obj.transform.FindChild("SkillReady(Clone)").gameObject);
			}

			if (obj.transform.FindChild("SkillExecutable(Clone)") != null) {
				Destroy(obj.transform.FindChild("SkillExecutable(Clone)").gameObject);
			}

			yield return null;
		}

		/// <summary>
		/// スキルのダメージエフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator SkillSimpleDamage(object[] receive)
		{
			// receive holds the position, the element and a strength string of small, middle or
			// large. An unmatched element or strength leaves effect null, so no sound or effect
			// plays and the coroutine ends after one frame.
			Vector3 pos = (Vector3)receive[0];
			int element = (int)receive[1];
			string strength = (string)receive[2];
			GameObject effect = null;

			// スキル用単体ダメージのSE
			// 属性と倍率によりエフェクト取得
			switch (element) {
				// Sounds play at once or through ChainPlaySE coroutines that run on their own and
				// are not awaited. Example for fire large: skill_fire_whole plays now, then
				// skill_fire_simple plays twice at 1.0 second in the same frame, since a zero
				// interval adds no wait.
				case 1:
					switch (strength) {
						case "small":  // 赤弱
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_fire_simple");
							effect = Resources.Load("Scene/MainGame/Effect/SimpleFlame") as GameObject;
							break;
						case "middle": // 赤中
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_fire_simple");
							effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleFlameMiddle") as GameObject;
							break;
						case "large":  // 赤強
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_fire_whole");
							StartCoroutine(ChainPlaySE("skill_fire_simple", 2, 1.0f, 0.0f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleFlameLarge") as GameObject;
							break;
					}
					break;
				case 2:
					switch (strength) {
						case "small":  // 青
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_water_simple");
							effect = Resources.Load("Scene/MainGame/Effect/SimpleWater") as GameObject;
							break;
						case "middle": // 青中
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_water_simple");
							effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleWaterMiddle") as GameObject;
							break;
						case "large":  // 青強
							StartCoroutine(ChainPlaySE("skill_water_simple", 4, 0.0f, 0.15f));
							StartCoroutine(ChainPlaySE("skill_water_whole", 2, 1.0f, 0.0f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleWaterLarge") as GameObject;
							break;
					}
					break;
				case 3:
					switch (strength) {
						case "small":  // 緑
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_tree_simple");
							effect = Resources.Load("Scene/MainGame/Effect/SimpleTree") as GameObject;
							break;
						case "middle": // 緑中
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_tree_simple");
							effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleTreeMiddle") as GameObject;
							break;
						case "large":  // 緑強
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("smoke");
							StartCoroutine(ChainPlaySE("skill_tree_whole", 2, 1.0f, 0.0f));
							StartCoroutine(ChainPlaySE("star", 1, 2.0f, 0.1f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleTreeLarge") as GameObject;
							break;
					}
					break;
				case 4:
					switch (strength) {
						case "small":  // 黄
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_light_simple");
							effect = Resources.Load("Scene/MainGame/Effect/SimpleHoly") as GameObject;
							break;
						case "middle": // 黄中
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_light_simple");
							effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleHolyMiddle") as GameObject;
							break;
						case "large":  // 黄強
							StartCoroutine(ChainPlaySE("combo10", 3, 0.0f, 0.2f));
							StartCoroutine(ChainPlaySE("skill_light_simple", 2, 1.0f, 0.0f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleHolyLarge") as GameObject;
							break;
					}
					break;
				case 5:
					switch (strength) {
						case "small":  // 紫
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_dark_simple");
							effect = Resources.Load("Scene/MainGame/Effect/SimpleDark") as GameObject;
							break;
						case "middle": // 紫中
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_dark_simple");
							effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleDarkMiddle") as GameObject;
							break;
						case "large":  // 紫強
							StartCoroutine(ChainPlaySE("smoke", 1, 0.0f, 0.0f));
							// Both chains start together after 1.0 second and play five times,
							// 0.26 seconds apart, so the two sounds overlap on each play.
							StartCoroutine(ChainPlaySE("skill_dark_simple", 5, 1.0f, 0.26f));
							StartCoroutine(ChainPlaySE("skill_dark_whole", 5, 1.0f, 0.26f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillSimpleDarkLarge") as GameObject;
							break;
					}
					break;
			}

			if (effect != null) {
				// Forces z to 4 and waits one particle lifetime, so a caller's yield covers the
				// effect's play time.
				pos = new Vector3(pos.x, pos.y, 4f);
				GameObject obj = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
				yield return StartCoroutine(CheckEffectEnd(obj));
				StartCoroutine("DestroyEffect", obj);
			}
			yield return null;
		}

		/// <summary>
		/// スキルの全体ダメージエフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator SkillWholeDamage(object[] receive)
		{
			// receive holds the element, then the strength string. The effect spawns at a fixed
			// point, and the sound chains run independently of the wait.
			int element = (int)receive[0];
			string strength = (string)receive[1];
			GameObject effect = null;

			// スキル用全体ダメージのSE
			// 属性と倍率によりエフェクト取得
			switch (element) {
				case 1:
					switch (strength) {
						case "small":  // 赤弱
							StartCoroutine(ChainPlaySE("skill_fire_simple", 4, 0.0f, 0.1f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillWholeFlameSmall") as GameObject;
							break;
						case "middle": // 赤中
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_fire_whole");
							StartCoroutine(ChainPlaySE("skill_fire_simple", 4, 0.0f, 0.1f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillWholeFlameMiddle") as GameObject;
							break;
						case "large":  // 赤強
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_fire_whole");
							StartCoroutine(ChainPlaySE("skill_fire_whole", 4, 1.1f, 0.1f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillWholeFlameLarge") as GameObject;
							break;
					}
					break;
				case 2:
					switch (strength) {
						case "small":  // 青
							StartCoroutine(ChainPlaySE("skill_water_simple", 3, 0.0f, 0.3f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillWholeWaterSmall") as GameObject;
							break;
						case "middle": // 青中
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_water_whole");
							StartCoroutine(ChainPlaySE("skill_water_simple", 3, 0.0f, 0.3f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillWholeWaterMiddle") as GameObject;
							break;
						case "large":  // 青強
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("water_whole");
							// Layers the large water sounds: skill_water_whole at 1.1 and 1.2
							// seconds and again at 2.1, then skill_water_simple at 3.0, 3.1 and
							// 3.2.
							StartCoroutine(ChainPlaySE("skill_water_whole", 2, 1.1f, 0.1f));
							StartCoroutine(ChainPlaySE("skill_water_whole", 1, 2.1f, 0.0f));
							StartCoroutine(ChainPlaySE("skill_water_simple", 3, 3.0f, 0.1f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillWholeWaterLarge") as GameObject;
							break;
					}
					break;
				case 3:
					switch (strength) {
						case "small":  // 緑
							StartCoroutine(ChainPlaySE("skill_tree_simple", 4, 0.0f, 0.1f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillWholeTreeSmall") as GameObject;
							break;
						case "middle": // 緑
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_tree_whole");
							StartCoroutine(ChainPlaySE("skill_tree_simple", 4, 0.0f, 0.2f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillWholeTreeMiddle") as GameObject;
							break;
						case "large":  // 緑強
							// Smoke plays twice, 0.9 seconds apart, from the start while five
							// simple sounds run 0.1 seconds apart. The whole sound follows at 1.1
							// and five star sounds from 2.0.
							StartCoroutine(ChainPlaySE("smoke", 2, 0.0f, 0.9f));
							StartCoroutine(ChainPlaySE("skill_tree_simple", 5, 0.0f, 0.1f));
							StartCoroutine(ChainPlaySE("skill_tree_whole", 1, 1.1f, 0.0f));
							StartCoroutine(ChainPlaySE("star", 5, 2.0f, 0.1f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillWholeTreeLarge") as GameObject;
							break;
					}
					break;
				case 4:
					switch (strength) {
						case "small":  // 黄
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_light_whole");
							effect = Resources.Load("Scene/MainGame/Effect/SkillWholeHolySmall") as GameObject;
							break;
						case "middle": // 黄
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_light_whole");
							StartCoroutine(ChainPlaySE("skill_light_simple", 2, 0.0f, 0.3f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillWholeHolyMiddle") as GameObject;
							break;
						case "large":  // 黄強
							StartCoroutine(ChainPlaySE("combo10", 4, 0.0f, 0.15f));
							StartCoroutine(ChainPlaySE("skill_light_whole", 2, 1.0f, 0.0f));
							StartCoroutine(ChainPlaySE("skill_light_simple", 5, 1.0f, 0.1f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillWholeHolyLarge") as GameObject;
							break;
					}
					break;
				case 5:
					switch (strength) {
						case "small":  // 紫
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_dark_whole");
							effect = Resources.Load("Scene/MainGame/Effect/SkillWholeDarkSmall") as GameObject;
							break;
						case "middle": // 紫
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_dark_whole");
							StartCoroutine(ChainPlaySE("skill_dark_simple", 3, 0.0f, 0.2f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillWholeDarkMiddle") as GameObject;
							break;
						case "large":  // 紫強
							StartCoroutine(ChainPlaySE("smoke", 2, 0.0f, 0.0f));
							StartCoroutine(ChainPlaySE("skill_dark_simple", 5, 1.0f, 0.25f));
							StartCoroutine(ChainPlaySE("skill_dark_whole", 5, 1.0f, 0.25f));
							StartCoroutine(ChainPlaySE("skill_dark_simple", 2, 2.5f, 0.05f));
							StartCoroutine(ChainPlaySE("skill_dark_whole", 2, 2.5f, 0.05f));
							effect = Resources.Load("Scene/MainGame/Effect/SkillWholeDarkLarge") as GameObject;
							break;
					}
					break;
			}

			if (effect != null) {
				// Fixed spawn point for all all-enemy skill effects; the wait covers one particle
				// lifetime before removal is scheduled.
				Vector3 pos = new Vector3(0.0f, 2.7f, 4f);
				GameObject obj = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
				yield return StartCoroutine(CheckEffectEnd(obj));
				StartCoroutine("DestroyEffect", obj);
			}

			yield return null;
		}

		/// <summary>
		/// ディレイターン（少しの行動停止）の時に表示されるエフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator SkillDelayTurn(object[] receive)
		{
			Vector3 pos = (Vector3)receive[0];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/SkillDelayTurn") as GameObject;

			// エフェクト生成
			GameObject obj = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			// The caller waits one lifetime, and the object is removed one lifetime after that.
			yield return StartCoroutine(CheckEffectEnd(obj));
			StartCoroutine("DestroyEffect", obj);
		}

		/// <summary>
		/// スキルの全体ポイズンエフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator SkillWholePoison(object[] receive)
		{
			Vector3 pos = (Vector3)receive[0];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/Poison") as GameObject;

			// エフェクト生成
			GameObject obj = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			// The smoke sound starts with the effect, and the caller waits one particle lifetime.
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("smoke");
			yield return StartCoroutine(CheckEffectEnd(obj));
			StartCoroutine("DestroyEffect", obj);
		}

		/// <summary>
		/// スキルのパネル変化エフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator SkillPanelChange(object[] receive)
		{
			// receive[0] is the spawn position. The coroutine returns after one frame while
			// removal runs on its own timer.
			Vector3 pos = (Vector3)receive[0];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/PanelChange") as GameObject;

			// エフェクト生成
			GameObject obj = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			StartCoroutine("DestroyEffect", obj);
			yield return null;
		}

		/// <summary>
		/// スキルのパネル再設置エフェクト.
		/// </summary>
		/// <param name="receive">受け取る情報.</param>
		private IEnumerator SkillPanelReset(object[] receive)
		{
			// Same pattern as SkillPanelChange with the reset prefab.
			Vector3 pos = (Vector3)receive[0];
			GameObject effect = Resources.Load("Scene/MainGame/Effect/PanelReset") as GameObject;

			// エフェクト生成
			GameObject obj = Instantiate(effect, pos, effect.transform.rotation) as GameObject;
			StartCoroutine("DestroyEffect", obj);
			yield return null;
		}

		/// <summary>
		/// エフェクトの削除.
		/// </summary>
		/// <param name="target">消したい標的.</param>
		private IEnumerator DestroyEffect(GameObject target)
		{
			// Reads only the root ParticleSystem's startLifetime, so the root object must have
			// one. Child particles that live longer are cut off when the root is destroyed, and
			// looping effects are still removed after this time.
			float lifeTime = target.particleSystem.startLifetime;
			yield return new WaitForSeconds(lifeTime);
			Destroy(target);
		}

		/// <summary>
		/// エフェクトが表示しているかチェック.
		/// </summary>
		/// <param name="target">確認したい標的.</param>
		private IEnumerator CheckEffectEnd(GameObject target)
		{
			// The same wait as DestroyEffect, without destroying. Callers yield on it and then
			// start DestroyEffect, so the object lives two lifetimes in all.
			float lifeTime = target.particleSystem.startLifetime;
			yield return new WaitForSeconds(lifeTime);
		}

		/// <summary>
		/// 指定している回数だけ間隔を開けながら再生する.
		/// </summary>
		/// <param name="name">音源名.</param>
		/// <param name="num">再生回数.</param>
		/// <param name="delay">再生までの秒数.</param>
		/// <param name="interval">再生の間隔.</param>
		private IEnumerator ChainPlaySE(string name, int num, float delay, float interval)
		{
			// Delays and intervals of 0.01 seconds or less are skipped rather than waited.
			// Example: ("skill_water_simple", 4, 0.0, 0.15) plays at 0, 0.15, 0.30 and 0.45
			// seconds, then waits 0.15 more after the last play.
			if (delay > 0.01f) {
				yield return new WaitForSeconds(delay);
			}
			// With a zero interval all plays happen in one frame, and a num of 0 or less plays
			// nothing.
			for (int i = 0; i < num; i++) {
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(name);

				if (interval > 0.01f) {
					yield return new WaitForSeconds(interval);
				}
			}
			yield return null;
		}

		/// <summary>
		/// バトル中に隠したいエフェクトの表示変更.
		/// </summary>
		/// <param name="dispFlag">表示フラグ true : 表示 / false : 非表示.</param>
		public static void ChangeDisplayHideableEffects(bool dispFlag)
		{
			// FindGameObjectsWithTag returns only active objects. This call stops and replays
			// particles instead of deactivating, so hidden effects stay findable for the next
			// call; every tagged object needs a ParticleSystem component.
			GameObject[] objEffects = GameObject.FindGameObjectsWithTag("HideableEffect");

			if (objEffects != null && objEffects.Length > 0) {
				foreach (GameObject objEffect in objEffects) {
					if (dispFlag == true) {
						objEffect.GetComponent<ParticleSystem>().Play();
					} else {
						objEffect.GetComponent<ParticleSystem>().Stop();
					}
				}
			}
		}
	}
}
