/*
 * Holds the board-wide settings and lookups that panels use: a 5 by 5 table of world coordinates,
 * the loaded panel sprites, fixed tuning values exposed through getters, and the pool of colour
 * numbers that random panels are drawn from. Awake loads the sprites, fills the coordinate table
 * and creates the empty colour pool. Start then marks setup as finished, which callers can read
 * through GetEnvironmentalCheck. Panel turns its colour and point into a sprite name with
 * GetPanelImg and resolves it with getSplite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

namespace Maingame
{
	public class PanelBase : MonoBehaviour
	{
		List<int> panelEnableColor;						//基本の設置できる種類
		
		public enum panelColor{							// 基本カラー
			RED,
			BLUE,
			GREEN,
			YELLOW,
			PURPLE,
			HEART,
		}
		
		/// <summary>
		/// Both tables are indexed [column][row], and SetPosition fills them. The coordinate
		/// getters throw for any index outside 0–4.
		/// </summary>
		public float[][] positionX = new float[][]{new float[5],new float[5],new float[5],new float[5],new float[5]};
		public float[][] positionY = new float[][]{new float[5],new float[5],new float[5],new float[5],new float[5]};
		
		int maxPoint = 99;
		int initLimit = 10;
		int startPointLimit = 3;//開始直後のパネル下限
		
		float width = 0.965f;
		float height = 0.96f;
		
		int panelLimit = 25;//1画面内での最大設置数
		
		int comboAddNum = 1;//コンボ時の点数増加分
		
		float waitTime = 0.2f;//空白を詰める際のWAIT
		
		int deleteLimit = 3;//パネル削除下限
		
		Sprite[] sprites;
		
		int surroundBomPer = 10;//周りパネルを消す爆弾の出る確率　0～100%
		int surroundComboAddNum = 1;//周りパネルを消したときの加算コンボ
		
		float touchLimitY = 0.7f;//スライド開始地点Y
		
		bool environmentalCheck = false;		// start終了したかの判定用(true:終了済み false:まだ終わっていない)
		
		/// <summary>
		/// Builds a sprite name from a colour prefix and a point suffix. Colours up to 5 cap the
		/// suffix at 10, and higher colours cap it at 3. For example, colour 2 with 14 points gives
		/// "B_10", and colour 7 with 5 points gives "ghost_3". A colour outside 1–7 gets no prefix.
		/// </summary>
		public string GetPanelImg(int colorNum, int panelPoint)
		{
			string str = string.Empty;
			switch (colorNum) {
			case 1:
				str = "R_";
				break;
			case 2:
				str = "B_";
				break;
			case 3:
				str = "G_";
				break;
			case 4:
				str = "Y_";
				break;
			case 5:
				str = "P_";
				break;
			case 6:
				str = "H_";
				break;
			case 7:
				str ="ghost_";
				break;
			}
			if (colorNum <= 5) {
				if (panelPoint <= 10) {
					str+=panelPoint;
				} else {
					
					str+=10;
				}

			} else {
				if (panelPoint <= 3) {
					str+=panelPoint;
				} else {
					
					str+=3;
				}
				
			}
			
			
			
			return str;
		}
		
		public void SetPosition()
		{
			for(int i = 0; i < 5; i++)
			{
				for(int j =0; j < 5; j++)
				{
					// Cells are spaced width by height from the origin; for example, cell (2,3)
					// sits at (1.93, 2.88).
					positionX[i][j] = width * i;
					positionY[i][j] = height * j;
				}
			}
		}


		public Sprite getSplite(string panel_sprite_str)
		{

			// Array.Find()の第2引数を使って、「SpriteAの名前と一致しているか？」を調べている
			Sprite sp = System.Array.Find(sprites, (Sprite _sp) => _sp.name.Equals(panel_sprite_str));
			return sp;
		}

		private void Awake()
		{
			// スプライトセットを読み取って変数入れ
			sprites = Resources.LoadAll<Sprite>("Scene/MainGame/panel");
			SetPosition();
			
			panelEnableColor = new List<int>();
		}

		void Start()
		{
			// Set once Start has run, so other code can poll GetEnvironmentalCheck to learn that
			// setup is done.
			environmentalCheck = true;
		}
		
		//コンテナ
		public bool GetEnvironmentalCheck()
		{
			return environmentalCheck;
		}
		public void setRandColorPanel(int randcolor)
		{
			panelEnableColor.Add(randcolor);
		}
		
		/// <summary>
		/// Draws uniformly from the pool; integer Random.Range excludes its upper bound, so every
		/// index is reachable. A colour added twice doubles its chance. The pool needs at least one
		/// entry from setRandColorPanel, or the indexing throws.
		/// </summary>
		public int getRandColorPanel()
		{		
			int randcolor;
			
			int rnd = Random.Range(0, panelEnableColor.Count);
			randcolor = panelEnableColor[rnd];
			
			return randcolor;
		}
		//getter
		public int GetStartPointLimit()
		{
			return startPointLimit;
		}
		public int GetInitLimit()
		{
			return initLimit;
		}
		public int GetMaxPoint()
		{
			return maxPoint;
		}
		public int GetPanelLimit()
		{
			return panelLimit;
		}
		public int GetComboAddNum()
		{
			return comboAddNum;
		}
		public float GetWaitTime()
		{
			return waitTime;
		}
		public int GetDeleteLimit()
		{
			return deleteLimit;
		}
		public int GetSurroundComboAddNum()
		{
			return surroundComboAddNum;
		}
		public float GetTouchLimitY()
		{
			return touchLimitY;
		}
		public Vector3 GetPositionToCoordinates(int posx, int posy)
		{
			// Every cell uses the same z of 7.
			Vector3 getPosition = new Vector3(positionX[posx][posy] ,positionY[posx][posy],7.0f);
			return getPosition;
		}
		public float GetPositionY(int posx, int posy)
		{
			float getPosition = positionY[posx][posy];
			return getPosition;
		}
		public float GetPositionX(int posx, int posy)
		{
			float getPosition = positionX[posx][posy];
			return getPosition;
		}
		public bool GetSurroundPanelBool()
		{
			bool bombFlg = false;
			// Integer Random.Range(0,100) yields 0–99, and the flag is set for rolls up to
			// surroundBomPer inclusive; a roll of 10 sets it, and 11 does not.
			int bombPer = Random.Range(0,100);
			if(bombPer <= surroundBomPer)
			{
				bombFlg = true;
			}
			return bombFlg;
		}
	}
	
}
