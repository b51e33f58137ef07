/*
 * Drives one puzzle-board tile. It holds the tile's colour number, point value, grid position and
 * four directional link values, and turns them into a sprite, tweens, sounds and effect playback.
 * Awake looks up the PanelBase on the "_PuzzleManager" object, which supplies the sprite lookup
 * and the point cap, so setImg and SetPanelPoint rely on Awake having run. setImg is called with a
 * display mode once colour and point are set. comboPanel, moveComp, HinderDestroy and the
 * moveEndDestroy coroutine each end by destroying the tile's GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Maingame
{
	public class Panel : MonoBehaviour
	{
		public int panelColorNum;//パネルの色*
		public int panelPoint;//パネル点数ボム*
		
		public int enableR;//接続している方向*
		public int enableRComp;//接続始点
		
		public int enableL;
		public int enableLComp;
		
		public int enableU;
		public int enableUComp;
		
		public int enableD;
		public int enableDComp;
		
		public bool isMaxPoint;//最大点数
		
		public int positionX;//パネルの位置*
		public int positionY;
		
		bool destroyFlg;//削除フラグ*
		
		private SpriteRenderer		panelSpriteRenderer;
		
		private PanelBase				panelBaseCs;
		
		private bool moveFlg;//移動中:true*
		
		[SerializeField] protected GameObject _compStrObj;		// 組み合わせエフェクト用の文字列obj
		[SerializeField] protected GameObject _comboStrObj;		// コンボエフェクト用の文字列obj
		
		public EffectManager _EffectManager;					// エフェクトマネージャー
		
		// 組み合わせに何回目かを保存しておく用
		public int _before_number;
		public int _comp_number;			// 組み合わせ回数
		
		// UILayoutのオブジェクト
		private GameObject objUILayout = null;
		
		private void Awake()
		{
			// GameObject.Find matches by name, so the scene needs an object named "_PuzzleManager"
			// carrying PanelBase before any panel wakes.
			panelBaseCs = GameObject.Find ("_PuzzleManager").GetComponent<PanelBase> ();
			panelSpriteRenderer = GetComponent<SpriteRenderer> ();
			
			// シーン上のUILayoutのオブジェクトを探して取得
			objUILayout = GameObject.FindGameObjectWithTag ("UILayout");
		}
		// Use this for initialization
		void Start ()
		{
		}
		
		/// <summary>
		/// Picks the sprite from the current colour and point through PanelBase, so
		/// SetPanelColorNum and SetPanelPoint must come first. The type string selects the entry
		/// animation; an unrecognised string only swaps the sprite.
		/// </summary>
		public void setImg(string type)
		{
			string str = string.Empty;
			str = panelBaseCs.GetPanelImg (panelColorNum, panelPoint);
			
			panelSpriteRenderer.sprite = panelBaseCs.getSplite (str);
			switch(type)
			{
			case "normal":
				// The panel starts at a tenth of full size and grows to 1 over half a second,
				// giving a pop-in.
				transform.localScale = new Vector3(0.1f,0.1f,0.1f);
				iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1,1,1), "time",0.5f));
				break;
			// The suffix names the direction of travel; setImgMove puts the panel one unit behind
			// that direction and slides it back into place.
			case "normal_U":
				setImgMove("U");
				break;
			case "normal_D":
				setImgMove("D");
				break;
			case "normal_R":
				setImgMove("R");
				break;
			case "normal_L":
				setImgMove("L");
				break;
			case "comp":
				// 妨害パネルでは、演出を行わないように
				if(panelColorNum == GameCommonConf.ELEMENT_HINDER){
					;
				}else{
					{
						// The combination label appears only for 10 points or more. It is parented
						// under the UILayout object found in Awake rather than under this panel.
						if (panelPoint >= 10)
						{
							// 組み合わせ演出
							GameObject go_comb = Instantiate (_compStrObj, this.transform.position, this.transform.rotation)as GameObject;
							go_comb.transform.parent = objUILayout.transform;
							go_comb.GetComponent<CompStr>().
									SetCompStr(panelPoint.ToString(), GameCommonConf.PANEL_COLOR_TO_ELEMENT[panelColorNum]);
						}
					}

					// エフェクト
					object[] sendObject = new object[2]{this.transform.position, GameCommonConf.PANEL_COLOR_TO_ELEMENT[panelColorNum]};
					StartCoroutine(_EffectManager.Play("PanelChain", false, sendObject));
					
					// 初回のみ演出を行う用にするためにboolを変更
					bool bEffFlg = false;
					// True only when the point has reached 3 while both counts stored by
					// SetCompNumber are still below 3. For example, point 4 with _before_number 1
					// and _comp_number 2 gives true, while _comp_number 3 gives false.
					if(3 <= panelPoint && 3 > _before_number && 3 > _comp_number){
						bEffFlg = true;
					}
					
					
					// The charge level passed to the effect grows with the point: 3–4 gives 1, 5–9
					// gives 2, and 10 or more gives 3. Below 3, no charge effect plays.
					if( 3 <= panelPoint && panelPoint < 5 ){
						object[] sendObject2 = new object[3]{this.gameObject, 1, bEffFlg};
						StartCoroutine(_EffectManager.Play("PanelCharge", false, sendObject2));
					}else if( 5 <= panelPoint && panelPoint < 10 ){
						object[] sendObject2 = new object[3]{this.gameObject, 2, bEffFlg};
						StartCoroutine(_EffectManager.Play("PanelCharge", false, sendObject2));
					}else if( 10 <= panelPoint ){
						object[] sendObject2 = new object[3]{this.gameObject, 3, bEffFlg};
						StartCoroutine(_EffectManager.Play("PanelCharge", false, sendObject2));
					}
				}
				break;
			// Preview size for a waiting panel; only x and y are enlarged, and z stays at 0.1.
			case "next":
				transform.localScale = new Vector3(0.6f,0.6f,0.1f);
				break;
			}
		}
		
		public void HinderDestroy ()
		{
			Destroy(gameObject);
		}
		
		protected void setImgMove(string type)
		{
			// start is the current position moved one world unit against the direction of travel.
			// An unmatched type leaves start at the zero vector, so the panel would slide in from
			// the origin.
			Vector3 start;
			start = new Vector3();
			switch(type)
			{
			case "U":
				start = new Vector3(transform.position.x,transform.position.y -1f,transform.position.z);
				break;
			case "D":
				start = new Vector3(transform.position.x,transform.position.y +1f,transform.position.z);
				break;
			case "R":
				start = new Vector3(transform.position.x -1f,transform.position.y,transform.position.z);
				break;
			case "L":
				start = new Vector3(transform.position.x+1f,transform.position.y,transform.position.z);
				break;
			}
			Vector3 end = transform.position;
			
			transform.position = start;
			// The tween is given a speed rather than a duration, so the one-unit linear slide
			// takes about 1/15 of a second.
			iTween.MoveTo(gameObject,iTween.Hash("position",end,"speed",15f,"easeType", "linear"));
		}
		public void moveComp()
		{
			Destroy(gameObject);
		}
		/// <summary>
		/// Plays the combo sound, shows the vanish effect and a "&lt;n&gt;Combo" label, then
		/// destroys the panel. Any comboNum of 10 or more shares the combo10 sound, and 0 or below
		/// plays no sound.
		/// </summary>
		public void comboPanel(int comboNum)
		{
			// 組み合わせ SE
			if(comboNum >= 10){
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("combo10");
			}else{
				switch(comboNum){
				case 1:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("combo01");
					break;
				case 2:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("combo02");
					break;
				case 3:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("combo03");
					break;
				case 4:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("combo04");
					break;
				case 5:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("combo05");
					break;
				case 6:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("combo06");
					break;
				case 7:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("combo07");
					break;
				case 8:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("combo08");
					break;
				case 9:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("combo09");
					break;
				}
			}
			
			// 妨害パネルでは、演出を行わないように
			if(panelColorNum == GameCommonConf.ELEMENT_HINDER){
				;
			}else{
				// エフェクト
				object[] sendObject = new object[2]{this.transform.position, GameCommonConf.PANEL_COLOR_TO_ELEMENT[panelColorNum]};
				StartCoroutine(_EffectManager.Play("PanelVanish", false, sendObject));
			
				// 組み合わせ演出
				GameObject go_comb = Instantiate (_comboStrObj, transform.position, transform.rotation)as GameObject;
				go_comb.transform.parent = objUILayout.transform;
				go_comb.GetComponent<CompStr>().
						SetCompStr(comboNum.ToString()+"Combo", GameCommonConf.PANEL_COLOR_TO_ELEMENT[panelColorNum]);
			}
			
			// The label was parented to UILayout rather than this panel, so destroying the panel
			// does not take the label with it.
			Destroy(gameObject);
		}
		public IEnumerator moveEndDestroy()
		{
			// Over 15 steps spaced 0.05 s apart (about 0.75 s), the grey value falls by 0.1 each
			// step, from 1.5 at i=15 to 0.1 at i=1. This darkens the panel before the lock-end
			// effect plays and the panel is destroyed.
			float gray = 0.1F; // 色を変更する幅
			for (int i = 15; i >= 1; i--) { // 15回行う
				float temp = gray * i;
				panelSpriteRenderer.color = new Color (temp, temp, temp, 1f); // 灰色味を変更
				
				yield return new WaitForSeconds (0.05f);		//0.05秒待つ
			}
			
			object[] sendObject = new object[1]{this.transform.position};
			StartCoroutine(_EffectManager.Play("PanelLockEnd", false, sendObject));
			
			Destroy(this.gameObject); // すべて完了したら削除
		}
		
		// comp時の位置(bef=1 いきなり 親 comp=1 いきなり子)
		public void SetCompNumber(int bef, int comp)
		{
			_before_number	= bef;
			_comp_number	= comp;
		}
		// セット関数
		public void SetDestroyFlg(bool flg)
		{
			destroyFlg = flg;
		}
		// ゲット関数
		public bool GetDestroyFlg(){
			return destroyFlg;
		}
		public void SetXY(int px, int py)
		{
			positionX = px;
			positionY = py;
		}
		public int GetPositionX()
		{
			return positionX;
		}
		public int GetPositionY()
		{
			return positionY;
		}
		// 色番号情報格納
		public void SetPanelColorNum(int colorNum)
		{
			panelColorNum = colorNum;
		}
		public int GetPanelColorNum()
		{
			return panelColorNum;
		}
		//ポイント情報格納
		public void SetPanelPoint(int pointNum)
		{
			// Points at or above PanelBase's maximum are stored as that maximum; for example, 120
			// with a cap of 99 becomes 99. Lower values, including negatives, pass unchanged.
			int temppointNum = pointNum;
			if(panelBaseCs.GetMaxPoint() <= pointNum)
			{
				temppointNum = panelBaseCs.GetMaxPoint();
			}
			panelPoint = temppointNum;
		}
		public int GetPanelPoint()
		{
			return panelPoint;
		}
		
		//接続情報格納Right
		public void SetEnableR(int r)
		{
			enableR = r;
		}
		public int GetEnableR()
		{
			return enableR;
		}
		public void SetEnableRComp(int r)
		{
			enableRComp = r;
		}
		public int GetEnableRComp()
		{
			return enableRComp;
		}
		//Left
		public void SetEnableL(int l)
		{
			enableL = l;
		}
		
		public int GetEnableL()
		{
			return enableL;
		}
		public void SetEnableLComp(int l)
		{
			enableLComp = l;
		}
		
		public int GetEnableLComp()
		{
			return enableLComp;
		}
		//Up
		public void SetEnableU(int u)
		{
			enableU = u;
		}
		
		public int GetEnableU()
		{
			return enableU;
		}
		public void SetEnableUComp(int u)
		{
			enableUComp = u;
		}
		
		public int GetEnableUComp()
		{
			return enableUComp;
		}
		//down
		public void SetEnableD(int d)
		{
			enableD = d;
		}
		
		public int GetEnableD()
		{
			return enableD;
		}
		public void SetEnableDComp(int d)
		{
			enableDComp = d;
		}
		
		public int GetEnableDComp()
		{
			return enableDComp;
		}
		
		//移動フラグ
		public void SetMoveFlg(bool moveFlg_temp)
		{
			moveFlg = moveFlg_temp;
		}
		public void MoveFlgEnd()
		{
			SetMoveFlg(false);
		}
		public bool GetMoveFlg()
		{
			return moveFlg;
		}
	}
}
