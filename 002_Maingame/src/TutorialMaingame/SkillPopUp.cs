/*
 * Shows a skill's name and text in its SkillName and SkillText child labels and fades its alpha in
 * or out over 0.2 seconds. A click on it closes it, and the execute button is switched on or off
 * with a matching sprite.
 */
using UnityEngine;

namespace TutorialMaingame
{
	public class SkillPopUp : MonoBehaviour
	{
		[SerializeField]
		private GameObject exeButton;
		
		private UILabel skillName;
		
		private UILabel skillText;
		
		private float duration = 0.2f;
		
		public bool OpenFlag { get; set; }
			
		private void Awake()
		{
			OpenFlag = false;
			
			skillName = transform.FindChild("SkillName").GetComponent<UILabel>();
			
			skillText = transform.FindChild("SkillText").GetComponent<UILabel>();
		}
		
		private void OnClick()
		{	
			Close();
		}
		
		public void Open()
		{	
			OpenFlag = true;
			
			// Open does not check OpenFlag, so calling it again restarts the fade-in.
			TweenAlpha.Begin(gameObject, duration, 1f);
		}
		
		public void Close()
		{
			TweenAlpha.Begin(gameObject, duration, 0f );
			
			OpenFlag = false;
		}
		
		public void SetText( string name, string text )
		{
			skillName.text = name;
			skillText.text = text;
		}
		
		/// <summary>
		/// スキルを実行できない時は、実行ボタンを押下できないようにし、色も変更する
		/// </summary>
		public void DisableExecuteButton()
		{
			this.exeButton.GetComponent<UIButton>().enabled = false;
			
			// Turning off the UIButton blocks presses, and the sprite change shows that state.
			this.exeButton.GetComponent<UISprite>().spriteName = "btn_black_4";
		}
		
		/// <summary>
		/// スキルを実行できる時は、実行ボタンを押下できるようにし、色も変更する
		/// </summary>
		public void EnableExecuteButton()
		{
			this.exeButton.GetComponent<UIButton>().enabled = true;
			
			this.exeButton.GetComponent<UISprite>().spriteName = "btn_red_4";
		}
	}
}
