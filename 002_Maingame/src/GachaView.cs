/*
 * Configures one gacha entry from a server dictionary and runs its draw flow. The GachaData setter
 * reads the id and image, and for non-tutorial entries the prices, rate text and description,
 * using the money value set beforehand to fill the text and enable buttons. Button handlers open a
 * confirmation dialog, the dialog's OK sends a draw request through APIManager, and isProcGacha
 * blocks repeat requests. The callbacks cache the result, update the player's currency and move to
 * the GachaAnim scene, while RETRY and NG paths clear isProcGacha so the player can try again.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

using Debug = System.Diagnostics.Debug;

public class GachaView : MonoBehaviour
{
	//////////////////////////////////////////////
	// メンバ変数
	//////////////////////////////////////////////
	private int gachaId;			// ガチャId
	[SerializeField]
	protected bool isRareGacha;				// レアガチャか
	[SerializeField]
	protected bool isTutoRareGacha;			// レアガチャ(チュートリアル)か
	[SerializeField]
	protected UILabel explain;				// 説明
	[SerializeField]
	protected UILabel textArea;				// 蘊蓄文章
	[SerializeField]
	protected UIButton singleGacha;			// 単発ガチャボタン
	[SerializeField]
	protected UIButton multipleGacha;		// 10連ガチャボタン

	/// <summary>
	/// The raw entry, kept so OnClickRecommend can read recommend_unit_list later.
	/// </summary>
	private Dictionary<string, object> gachaData;

	// ガチャ引いたか
	private bool isProcGacha;

	/// <summary>
	/// Defaults stay in effect for tutorial entries, since the setter overwrites them only in the
	/// non-tutorial branch.
	/// </summary>
	public int unit_price = 200;			// ガチャ1回
	public int set_unit_price = 200;		// ガチャ10回

	/// <summary>
	/// Friend points for NORMAL entries or the wallet for rare ones, assigned by the list before
	/// GachaData.
	/// </summary>
	public int money = 1000;				// 所持金

	/// <summary>
	/// The number of draws requested by the multi button. It stays 10 for rare entries and may be
	/// lowered for friend entries.
	/// </summary>
	private int multiCount = 10;	//10連Count
	/// <summary>
	/// Stays empty for tutorial entries, since it is filled only in the non-tutorial branch.
	/// </summary>
	private string provideRate = string.Empty;	// 提供割合表示
	
	//////////////////////////////////////////////
	// プロパティ
	//////////////////////////////////////////////
	public bool IsRareGacha
	{
		get{ return this.isRareGacha;}
	}

	public bool IsTutoRareGacha
	{
		get{ return this.isTutoRareGacha;}
	}

	public Dictionary<string, object> GachaData
	{
		set
		{
			this.gachaData = value;
			// The id and img_url keys are read for every entry and the rest only for non-tutorial
			// ones. A missing key makes the Dictionary indexer throw KeyNotFoundException.
			gachaId = System.Convert.ToInt32(this.gachaData["id"]);
			
			// 画像URL
			string imgUrl = Convert.ToString (this.gachaData["img_url"]);

			if (this.isTutoRareGacha) {
			} else {

				// The label's current text serves as the template, with XXX replaced by the single
				// price and YYY by the number of affordable single draws.
				string explainString = explain.text;
				this.unit_price = Convert.ToInt32 (this.gachaData["pay_wallet"]);
				this.set_unit_price = Convert.ToInt32 (this.gachaData["set_pay_wallet"]);
				this.provideRate = Convert.ToString (this.gachaData["provide_rate_info"]);
				
				// 文章置換
				explainString = explainString.Replace ("XXX", unit_price.ToString());
				// Integer division: money 1000 and unit_price 200 give 5. A pay_wallet of 0 would
				// throw DivideByZeroException here.
				explainString = explainString.Replace ("YYY", (money/unit_price).ToString());
					
				// テキストを設定
				explain.text = explainString;
					
				if (!this.isRareGacha) {
					// The multi button is disabled only when neither the set price nor two single
					// draws is affordable. For example, money 350, unit 200 and set 1800 give 1800
					// > 350 and 400 > 350, so it is disabled.
					if (this.set_unit_price > money && this.unit_price*2 > money) {
						multipleGacha.isEnabled = false;
					} else {
						// Takes the larger of the affordable single draws and ten times the
						// affordable sets, capped at 10. Money 900 with unit 200 and set 1800
						// gives max(4, 0) = 4, and money 2500 gives max(12, 10) = 12, which is
						// capped to 10.
						this.multiCount = Math.Min (Math.Max (this.money / this.unit_price, money / this.set_unit_price * 10), 10);
					}
						
					if (this.unit_price > money) {
						singleGacha.isEnabled = false;
					}
				}
				
				// 蘊蓄文章
				this.textArea.text = Convert.ToString(this.gachaData["gacha_expla"]);
			}
			// The texture loads in a coroutine and is applied in textureCallback when it arrives.
			StartCoroutine(ResourceManager.GetTextureWithVersion (imgUrl, this.textureCallback));
		}
	}
	
	// テクスチャ設定
	public void textureCallback(Texture2D tex)
	{
		GetComponent<UITexture>().mainTexture=tex;
	}

	public void OnClickRecommend() {
		SingletonMonoBehaviour<MenuMain>.Instance.pushScene (
			MenuMain.Scenes.GachaRecommend
			, this.gachaData ["recommend_unit_list"]
		);
	}

	//////////////////////////////////////////////
	// ガチャ関連
	//////////////////////////////////////////////
	// 必要なお金を全部持っているか
	private bool hasEnoughMoney(int price) {
		// Used only for rare entries. When price is above money, it offers a move to the shop and
		// returns false, so the caller skips the confirmation dialog.
		if (price > money) {
			SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(600,250);
			SingletonMonoBehaviour<CommonDialog>.Instance.Title = "星水晶が不足しています";
			SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = "\n星水晶ショップに移動します";
			SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton(0,"はい",OnDialogRedirectOk);
			SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButtonBlack(1,"いいえ");
			SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
			return false;
		}

		return true;
	}

	/// <summary>
	/// Placeholders: {0} gacha name, {1} currency, {2} unit suffix, {3} draw count, {4} price and
	/// {5} current holdings.
	/// </summary>
	private const string TEMPLATE = "{0}を{3}回まわしますか？\n\n{3}回{1}：{4}{2}\n所持{1}：{5}{2}";

	// 単発ガチャOKボタン
	public void OnClickSingleGacha()
	{
		// Tutorial entries skip the confirmation and draw at once.
		if (this.isTutoRareGacha) {
			OnDialogOkSingle();
		} else {
			if (this.isProcGacha) return;

			// Friend entries have no money check here, because the GachaData setter disables the
			// single button when unit_price exceeds money.
			if (this.isRareGacha) {
				if (!hasEnoughMoney(unit_price)) return;

				string header = "レアガチャ";
				string content = "\n" + string.Format(TEMPLATE, "レアガチャ", "星水晶", "個", 1, this.unit_price, money);

				SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(600,300);
				SingletonMonoBehaviour<CommonDialog>.Instance.Title = header;
				SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = content;
				SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton(0,"はい",OnDialogOkSingle);
				SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButtonBlack(1,"いいえ");
				SingletonMonoBehaviour<CommonDialog>.Instance.button.Reposition ();
				SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
			} else {
				string header = "フレンドガチャ";
				SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(600,300);
				SingletonMonoBehaviour<CommonDialog>.Instance.Title = header;
				SingletonMonoBehaviour<CommonDialog>.Instance.ContentText
					= "\n" + string.Format(TEMPLATE, "フレンドガチャ", "フレンドポイント", string.Empty, 1, this.unit_price, money);
				SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton(0,"はい",OnDialogOkSingle);
				SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButtonBlack(1,"いいえ");
				SingletonMonoBehaviour<CommonDialog>.Instance.button.Reposition ();
				SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();

			}
		}
	}
	
	// 10連ガチャOKボタン
	public void OnClickMultipleGacha()
	{
		// Unlike the single button, this handler has no tutorial branch, so tutorial entries also
		// go through the normal dialogs.
		if (this.isProcGacha) return;

		if (isRareGacha) {
			if (!hasEnoughMoney (this.set_unit_price)) return;

			string header = "レアガチャ";
			string content = "\n" + string.Format(TEMPLATE, "レアガチャ", "星水晶", "個", multiCount, this.set_unit_price, money);

			SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(600,300);
			SingletonMonoBehaviour<CommonDialog>.Instance.Title = header;
			SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = content;
			SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton(0,"はい",OnDialogOkMulti);
			SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButtonBlack(1,"いいえ");
			SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
		} else {
			// 文章置換
			string header = "フレンドガチャ";
			// With fewer than 10 draws the shown price is per draw times count; for example, 4
			// draws at 200 show 800. At 10 draws the set price is shown.
			string content = "\n" + string.Format(TEMPLATE, "フレンドガチャ", "フレンドポイント", string.Empty, multiCount,
				multiCount < 10 ? this.unit_price * multiCount: this.set_unit_price, money);

			SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(600,300);
			SingletonMonoBehaviour<CommonDialog>.Instance.Title = header;
			SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = content;
			SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton(0,"はい",OnDialogOkMulti);
			SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButtonBlack(1,"いいえ");
			SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();

		}
	}

	public void OnDialogRedirectOk() {
		SingletonMonoBehaviour<MenuMain>.Instance.pushScene (MenuMain.Scenes.Shop);
	}

	// 10連ガチャOkを選択した時の処理
	public void OnDialogOkMulti()
	{

		// Set before the request and left true on success, because the scene changes afterwards.
		// Only the RETRY and NG callbacks reset it.
		if (this.isProcGacha) return;
		this.isProcGacha = true;

		SingletonMonoBehaviour<MenuMain>.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY);

		// TapBlocker を起動する
		SingletonMonoBehaviour<TapBlocker>.Instance.gameObject.SetActive( true );
		// Starts the TapBlocker's alpha tween together with its activation.
		SingletonMonoBehaviour<TapBlocker>.Instance.GetComponent<TweenAlpha>().enabled = true;

		// Requests multiCount draws for this gachaId, and the result goes to
		// responceCallbackMulti.
		StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GachaEXE(gachaId,multiCount,this.responceCallbackMulti));
	}
	
	// 単発ガチャOkを選択した時の処理
	public void OnDialogOkSingle()
	{
		if (this.isProcGacha) return;
		this.isProcGacha = true;

		SingletonMonoBehaviour<TapBlocker>.Instance.gameObject.SetActive( true );
		SingletonMonoBehaviour<TapBlocker>.Instance.GetComponent<TweenAlpha>().enabled = true;

		// The tutorial endpoint takes no gachaId and uses TutoMenuMain's loading indicator.
		if (this.isTutoRareGacha) {
			SingletonMonoBehaviour<TutoMenuMain>.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY);
			StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.TutorialGachaEXE (this.responceCallbackSingle));
		} else {
			SingletonMonoBehaviour<MenuMain>.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY);
			StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GachaEXE(gachaId,1,this.responceCallbackSingle));
		}
	}

	public void OnDialogCancel()
	{
		SingletonMonoBehaviour<CommonDialog>.Instance.CloseDialog();
	}

	public void responceCallbackMulti(APIResult result)
	{
		// The indicator is hidden only on failure. On OK it stays shown through the scene change.
		if (result.apiStatus != APIResult.STATUS.OK) {
			SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY);
		}
		
		if (result.apiStatus == APIResult.STATUS.RETRY)
		{
			// The retry action clears isProcGacha first, so the guard in OnDialogOkMulti lets the
			// resend through.
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog(() =>
			{
				this.isProcGacha = false;
				this.OnDialogOkMulti();
			}, () => {});
			return;
		}
		if (result.apiStatus == APIResult.STATUS.NG)
		{
			// After the error dialog closes, the flag is cleared and the TapBlocker is hidden so
			// the screen accepts taps again.
			SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog(result.apiMessage, () => {
				isProcGacha = false;

				SingletonMonoBehaviour<TapBlocker>.Instance.gameObject.SetActive( false );
			});
			return;
		}
		if (result.apiStatus != APIResult.STATUS.OK) return;
		
		// json取得
		Dictionary<string,object> gachaResult = (Dictionary<string,object>)result.data["result"];
		
		// The draw result and unit list are stored in Cache before the scene is left.
		Cache.getInstance().set(Defs.CACHE_KEY.GACHA_RESULT, gachaResult);
		Cache.getInstance().set(Defs.CACHE_KEY.GACHA_RESULT_UNIT_LIST, result.data["unit_list"]);

		// お金セット
		if(Convert.ToString(gachaResult["gacha_type"]).Equals("NORMAL")) {
			SingletonMonoBehaviour<UserInfoManager>.Instance.FriendPoint = Convert.ToInt32(gachaResult["after_gacha_pt"]);
		} else {
			// The difference is the current wallet minus the server's after_wallet; for example,
			// 3000 and 500 give 2500, which is passed to GainWallet. Friend points, by contrast,
			// are set directly from after_gacha_pt.
			int wallet = SingletonMonoBehaviour<UserInfoManager>.Instance.UserWallet - Convert.ToInt32(gachaResult["after_wallet"]);
			SingletonMonoBehaviour<UserInfoManager>.Instance.GainWallet(wallet);
		}

		// 現在の所持金を表示できるようにNotifyListener
		SingletonMonoBehaviour<UserInfoManager>.Instance.NotifyAllListener();
		
		// キャッシュを削除しておく
		Cache.getInstance().remove(Defs.CACHE_KEY.GACHA_RESULT_OPENED_POS);

		// Multi results take ToGachaAnim, while single results take GoToNextScene.
		StartCoroutine(ToGachaAnim());
	}

	/// <summary>
	/// Turns off menu particles, reloads user units and waits for them. It then tears down MenuMain
	/// and loads GachaAnim synchronously.
	/// </summary>
	private IEnumerator ToGachaAnim()
	{
		if (this.isTutoRareGacha) {
			SingletonMonoBehaviour<TutoMenuMain>.Instance.SetActiveParticle(false);
		} else {
			SingletonMonoBehaviour<MenuMain>.Instance.SetActiveParticle(false);
		}
		
		// ユニットデータの更新
		SingletonMonoBehaviour<UnitDataManager>.Instance.refreshUserUnit();
		yield return StartCoroutine(SingletonMonoBehaviour<UnitDataManager>.Instance.WaitForReady(() => {}));
		
		yield return StartCoroutine(SingletonMonoBehaviour<MenuMain>.Instance.SlowDestroy());
		
		Application.LoadLevel("GachaAnim");
	}

	public void responceCallbackSingle(APIResult result)
	{
		if (result.apiStatus != APIResult.STATUS.OK) {
			// Non-OK results hide the loading indicator that matches the menu which showed it.
			if (this.isTutoRareGacha) {
				SingletonMonoBehaviour<TutoMenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY);
			} else {
				SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY);
			}
		}
		
		if (result.apiStatus == APIResult.STATUS.RETRY)
		{
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog(() =>
			                                                            {
				this.isProcGacha = false;
				this.OnDialogOkSingle();
			}, () => {});
			return;
		}
		if (result.apiStatus == APIResult.STATUS.NG)
		{
			SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog(result.apiMessage, () => {
				isProcGacha = false;
				SingletonMonoBehaviour<TapBlocker>.Instance.gameObject.SetActive( false );
			});
			return;
		}
		if (result.apiStatus != APIResult.STATUS.OK) return;
		
		// json取得
		Dictionary<string,object> gachaResult = (Dictionary<string,object>)result.data["result"];
		
		Cache.getInstance().set(Defs.CACHE_KEY.GACHA_RESULT, gachaResult);
		Cache.getInstance().set(Defs.CACHE_KEY.GACHA_RESULT_UNIT_LIST, result.data["unit_list"]);
		
		// お金セット
		if(Convert.ToString(gachaResult["gacha_type"]).Equals("NORMAL")) {
			SingletonMonoBehaviour<UserInfoManager>.Instance.FriendPoint = Convert.ToInt32(gachaResult["after_gacha_pt"]);
		} else if (!isTutoRareGacha) {
			int wallet = SingletonMonoBehaviour<UserInfoManager>.Instance.UserWallet - Convert.ToInt32(gachaResult["after_wallet"]);
			SingletonMonoBehaviour<UserInfoManager>.Instance.GainWallet(wallet);
		}

		// 現在の所持金を表示できるようにNotifyListener
		SingletonMonoBehaviour<UserInfoManager>.Instance.NotifyAllListener();

		StartCoroutine(this.GoToNextScene());
	}

	// 提供割合表示
	public void OnClickProvideRate()
	{
		SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(600,250);
		SingletonMonoBehaviour<CommonDialog>.Instance.Title = "提供割合";
		// Shows the rate text left-aligned; for tutorial entries the text is empty.
		SingletonMonoBehaviour<CommonDialog>.Instance.ContentTextLeftAlign = provideRate;
		SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton( "OK" );
		SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog(); 
	}

	// MainメニューからGachaへ遷移
	IEnumerator GoToNextScene() {
		// ユニットデータの更新
		SingletonMonoBehaviour<UnitDataManager>.Instance.refreshUserUnit();
		yield return StartCoroutine(SingletonMonoBehaviour<UnitDataManager>.Instance.WaitForReady(() => {}));
		
		// The scene loads in the background but is held until the menu is torn down, and only then
		// allowed to activate.
		AsyncOperation ao = Application.LoadLevelAsync("GachaAnim");
		ao.allowSceneActivation = false;

		yield return new WaitForSeconds(0.5f); 
		
		if (isTutoRareGacha) {
			SingletonMonoBehaviour<TutoMenuMain>.Instance.SetActiveParticle(false);

			// NOTE:ユーザーチュートリアルで出すかどうかのフラグ(トリッキーな処理なので、できれば別の手段で。)
			Cache.getInstance().set(Defs.CACHE_KEY.TUTORIAL_ANIM, true);
			// Returns the tutorial menu to its finish scene before it is torn down.
			SingletonMonoBehaviour<TutoMenuMain>.Instance.ResumeScene(TutoMenuMain.Scenes.TutoFinish);
		
			SingletonMonoBehaviour<TutoMenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY);
			yield return StartCoroutine(SingletonMonoBehaviour<TutoMenuMain>.Instance.SlowDestroy());
		} else {
			SingletonMonoBehaviour<MenuMain>.Instance.SetActiveParticle(false);

			SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.JERRY);
			yield return StartCoroutine(SingletonMonoBehaviour<MenuMain>.Instance.SlowDestroy());
		}

		// Activation is released only after the SlowDestroy coroutine has finished.
		ao.allowSceneActivation = true;
		yield return ao;
	}
}
