/*
 * Plays short effects on one AudioSource and music on another, using clips assigned in the
 * inspector. Effects use PlayOneShot, so they can overlap without interrupting each other or the
 * music. Each music call swaps the clip and restarts the BGM source: clear and game-over play
 * once, while boss and normal loop.
 */
using UnityEngine;
using MiniJSON;

/**
 * Quest game play specifications classes
 */
namespace TutorialMaingame
{
	public class GameSoundManager : MonoBehaviour
	{
		/*
		 * SE種類
		 * 
		 * 攻撃各種類
		 * ダメージ
		 * 移動時（足音）
		 * 移動終了
		 * パネル発生消去時
		 * パネル移動時
		 */
		[SerializeField] protected AudioSource _bgmObj;
		[SerializeField] protected AudioSource _seObj;
		[SerializeField] protected AudioClip _seAttack1;
		[SerializeField] protected AudioClip _seAttack2;
		[SerializeField] protected AudioClip _seAttack3;
		[SerializeField] protected AudioClip _seAttack4;
		[SerializeField] protected AudioClip _seAttack5;
		[SerializeField] protected AudioClip _seDamage;
		[SerializeField] protected AudioClip _seFootstep;
		[SerializeField] protected AudioClip _seMoveEnd;
		[SerializeField] protected AudioClip _sePanelJoin;
		[SerializeField] protected AudioClip _sePanelMove;
		[SerializeField] private AudioClip _bgmQuestClear;
		[SerializeField] private AudioClip _bgmNormal;
		[SerializeField] private AudioClip _bgmGameOver;
		[SerializeField] private AudioClip _bgmBoss;
		
		void Start()
		{
			
		}

		// 属性による攻撃音データ
		public void SeAttackElement(int element) {
			// Only elements 1 to 5 have clips; any other value plays nothing.
			switch(element){
				case 1:
					_seObj.PlayOneShot(_seAttack1);
					break;
				case 2:
					_seObj.PlayOneShot(_seAttack2);
					break;
				case 3:
					_seObj.PlayOneShot(_seAttack3);
					break;
				case 4:
					_seObj.PlayOneShot(_seAttack4);
					break;
				case 5:
					_seObj.PlayOneShot(_seAttack5);
					break;
			}
		}
		
		// ダメージ
		public void SeDamage() {
			_seObj.PlayOneShot(_seDamage);
		}

		// 移動音
		public void SeFootstep() {
			_seObj.PlayOneShot(_seFootstep);
		}

		// 移動終了
		public void SeMoveEnd() {
			_seObj.PlayOneShot(_seMoveEnd);
		}

		// パネル合成発生消去
		public void SePanelJoin() {
			_seObj.PlayOneShot(_sePanelJoin);
		}

		// パネル移動時
		public void SePanelMove() {
			_seObj.PlayOneShot(_sePanelMove);
		}

		/* ==========================================
		 * BGM再生
		 * 通常
		 * ボス戦
		 * 敗北時
		 * クエストクリア時
		 * ========================================== */
		// クエストクリア
		public void BgmQuestClear() {
			// Setting loop before Play makes the clear jingle stop at its end instead of
			// repeating.
			_bgmObj.loop = false;
			_bgmObj.clip = _bgmQuestClear;
			_bgmObj.Play();
		}
		// ゲームオーバー
		public void BgmGameOver() {
			_bgmObj.loop = false;
			_bgmObj.clip = _bgmGameOver;
			_bgmObj.Play();
		}
		// ボス戦
		public void BgmBoss() {
			// Assigning a new clip and calling Play restarts the source from the beginning,
			// cutting off whatever track was playing.
			_bgmObj.loop = true;
			_bgmObj.clip = _bgmBoss;
			_bgmObj.Play();
		}
		// 通常
		public void BgmNormal() {
			_bgmObj.loop = true;
			_bgmObj.clip = _bgmNormal;
			_bgmObj.Play();
		}
	}
}
