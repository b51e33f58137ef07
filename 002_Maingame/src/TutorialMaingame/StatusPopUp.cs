/*
 * Shows a player's name, element, attack, skill name and turns left in its Text child label, and
 * fades in or out over 0.2 seconds. Open and Close act only when OpenFlag holds the other state,
 * so repeated calls do not restart the fade.
 */
using System;
using UnityEngine;
using Player = Maingame.Player;

namespace TutorialMaingame
{
	public class StatusPopUp : MonoBehaviour
	{
		private UILabel label;
		
		private Player player;
		
		private float duration = 0.2f;
		
		public bool OpenFlag { get; set; }
			
		private void Awake()
		{
			OpenFlag = false;
			
			label = transform.FindChild("Text").GetComponent<UILabel>();
		}
		
		/// <summary>
		/// プレイヤのデータを格納し、情報を表示させるテキストを設定する
		/// </summary>
		/// <param name='objPlayer'>
		/// Object player.
		/// </param>
		public void SetPlayer( GameObject objPlayer )
		{
			this.player = objPlayer.GetComponent<Player>();
			
			string element = string.Empty;
			
			// An element value of 0 adds no name, so a player with both elements set shows the two
			// names joined with no separator.
			if( player.ElementMain != 0 )
			{
				element += GameCommonConf.ELEMENT_NAME[player.ElementMain];
			}
			
			if( player.ElementSub != 0 )
			{
				element += GameCommonConf.ELEMENT_NAME[player.ElementSub];
			}
			
			label.text = player.CharaName + "\n";
			
			label.text += "属性: " + element + " ";
			
			label.text += "攻撃力: " + player.Attack + "\n";
			
			label.text += "\n";
			
			label.text += "スキル\n";
			
			label.text += player.ActiveSkill["skill_name"] + "\n";
			
			// The text is built only here, so SetPlayer must run again to show a changed turn
			// count.
			label.text += "あと" + player.NowSkillTurn + "ターン";
		}
		
		/// <summary>
		/// 開く
		/// </summary>
		public void Open()
		{	
			if(OpenFlag == false) 
			{
				OpenFlag = true;
				
				TweenAlpha.Begin(gameObject, duration, 1f);
			}	
		}
		
		/// <summary>
		/// 閉じる
		/// </summary>
		public void Close()
		{
			if(OpenFlag == true) 
			{
				// カードのタッチ判定を許可する
				TouchManager.PopUpFlag = false;
				
				OpenFlag = false;
				
				TweenAlpha.Begin(gameObject, duration, 0f);
			}
		}
	}
}
