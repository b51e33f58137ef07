using UnityEngine;

namespace Maingame
{
	/// <summary>
	/// Continue popup shown on defeat, faded like SkillPopUp; needs a child named "WalletText".
	/// Its buttons only record the choice: QuestManager reads isContinue / isGameOver once OpenFlag
	/// is false and sends the paid continue (quest-exe_game_continue) through GameDataAPI.
	/// </summary>
	public class ContinuePopUp : MonoBehaviour {
		[SerializeField] GameDataAPI gameDataApi;
		private UILabel walletText;
		private float duration = 0.2f;
		public bool OpenFlag { get; set; }
		public bool isContinue;
		public bool isGameOver;

		void Awake(){
			OpenFlag = false;
			walletText = base.transform.FindChild ("WalletText").GetComponent<UILabel> ();
		}
		public void Open(){
			isContinue = false;
			isGameOver = false;
			OpenFlag = true;
			// 所持魂
			walletText.text = gameDataApi.userInfoWallet.ToString();
			TweenAlpha.Begin(gameObject, duration, 1.0f);
		}
		// コンティニューボタン
		public void ContinueGame(){
			if(OpenFlag){
				isContinue = true;
				Close();
			}
		}
		// 諦めるボタン
		public void GameOver(){
			if(OpenFlag){
				isGameOver = true;
				Close();
			}
		}
		private void Close(){
			TweenAlpha.Begin(gameObject, duration, 0.0f);
			OpenFlag = false;
		}
	}
}
