/*
 * Shows and hides the in-game pause menu and its give-up confirmation by toggling the serialized
 * objects. Opening fills the quest names and a battle progress label from the quest, area and game
 * data components. It also hides hideable effects and raises the shared touch popup flag.
 * ReturnGame undoes all of this, while GiveUpGame hides everything and starts the quest manager's
 * give-up coroutine.
 */
using UnityEngine;

namespace Maingame
{
	public class OptionMenu : MonoBehaviour{
		//位置関係は手作業で合わせてください

		//全体を黒ブラウン
		[SerializeField] GameObject objBlackBackGround;
		//諦める
		[SerializeField] GameObject objGiveUpButton;
		//戻る
		[SerializeField] GameObject objReturnButton;
		//bgmのON/OFF
		[SerializeField] GameObject objBgmButton;
		//seのON/OFF
		[SerializeField] GameObject objSeButton;
		//タイトル
		[SerializeField] GameObject objTitle;
		//ギブアップポップアップ
		[SerializeField] GameObject objGiveUpPopUp;
		//メイン部のクエスト名
		[SerializeField] GameObject objMainAreaName;
		//サブ部のクエスト名
		[SerializeField] GameObject objSubAreaName;
		//進行具合
		[SerializeField] GameObject objProgressLabel;

		[SerializeField] QuestManager questManager;
		[SerializeField] GameDataAPI gameDataApi;
		[SerializeField] AreaManager areaManager;

		private UILabel mainAreaName;
		private UILabel subAreaName;
		private UILabel progressLabel;

		private bool openFlag = false;

		void Awake(){
			this.mainAreaName = objMainAreaName.GetComponent<UILabel>();
			this.subAreaName = objSubAreaName.GetComponent<UILabel>();
			this.progressLabel = objProgressLabel.GetComponent<UILabel>();
		}

		public void OpenPopUp(){
			// Opens only when the quest manager allows the menu and it is not already open, so
			// repeated taps do nothing.
			if(questManager.CheckEnebleMenu() && !this.openFlag){
				// Effects stay hidden while the menu is shown; ReturnGame shows them again.
				EffectManager.ChangeDisplayHideableEffects(false);

				// With current area 3 and boss area 5, the label reads "Battle 3/5".
				string progress = questManager.nowAreaId+ "/" + areaManager._bossAreaId;
				this.mainAreaName.text = gameDataApi.GetQuestTitle("main");
				this.subAreaName.text = gameDataApi.GetQuestTitle("sub");
				this.progressLabel.text = "Battle " + progress;

				// Static flag shared with touch handling; it is set here while the menu is open
				// and cleared in ReturnGame.
				TouchManager.PopUpFlag = true;
				this.openFlag = true;

				//ボタン表示
				objBlackBackGround.SetActive(true);
				objGiveUpButton.SetActive(true);
				objReturnButton.SetActive(true);
				objBgmButton.SetActive(true);
				objSeButton.SetActive(true);
				objTitle.SetActive(true);
				objMainAreaName.SetActive(true);
				objSubAreaName.SetActive(true);
				objProgressLabel.SetActive(true);
			}
		}
		public void DispGiveUpPop(){
			// Swaps the four menu buttons for the confirmation popup, leaving the background,
			// title and labels shown; CloseGiveUpPop reverses exactly these five objects.
			objGiveUpButton.SetActive(false);
			objReturnButton.SetActive(false);
			objBgmButton.SetActive(false);
			objSeButton.SetActive(false);
			objGiveUpPopUp.SetActive(true);
		}
		public void CloseGiveUpPop(){
			objGiveUpPopUp.SetActive(false);
			objGiveUpButton.SetActive(true);
			objReturnButton.SetActive(true);
			objBgmButton.SetActive(true);
			objSeButton.SetActive(true);
		}

		public void GiveUpGame(){
			//ボタン非表示
			objBlackBackGround.SetActive(false);
			objGiveUpButton.SetActive(false);
			objReturnButton.SetActive(false);
			objBgmButton.SetActive(false);
			objSeButton.SetActive(false);
			objTitle.SetActive(false);
			objMainAreaName.SetActive(false);
			objSubAreaName.SetActive(false);
			objProgressLabel.SetActive(false);
			objGiveUpPopUp.SetActive(false);

			// The coroutine runs on this component; openFlag, PopUpFlag and the hidden effects are
			// left as they were.
			StartCoroutine( questManager.GiveUpGame() );

		}
		public void ReturnGame(){
			EffectManager.ChangeDisplayHideableEffects(true);

			TouchManager.PopUpFlag = false;
			this.openFlag = false;

			//ボタン非表示
			objBlackBackGround.SetActive(false);
			objGiveUpButton.SetActive(false);
			objReturnButton.SetActive(false);
			objBgmButton.SetActive(false);
			objSeButton.SetActive(false);
			objTitle.SetActive(false);
			objMainAreaName.SetActive(false);
			objSubAreaName.SetActive(false);
			objProgressLabel.SetActive(false);
		}
	}
}
