/*
 * Fills the top bar from UserInfoManager. Start registers a listener and asks for an immediate
 * notification. Each notification writes the name, rank, money and wallet labels with their shadow
 * copies and rescales the experience gauge. It also starts a one-second repeating updateStamina,
 * which redraws the stamina text and gauge and stops itself once stamina reaches the maximum.
 */
using UnityEngine;

public class Header : MonoBehaviour {
	
	[SerializeField]
	protected UILabel user_name;
	
	[SerializeField]
	protected UILabel rank;
	[SerializeField]
	protected UILabel rankShadow;
	
	[SerializeField]
	protected UILabel money;
	[SerializeField]
	protected UILabel moneyShadow;
	
	[SerializeField]
	protected UILabel wallet;
	[SerializeField]
	protected UILabel walletShadow;
	
	[SerializeField]
	protected UISprite expGauge;
	[SerializeField]
	protected UISprite staminaGauge;
	[SerializeField]
	protected UILabel expLabel;
	 	
	//行動力回復カウンター
	[SerializeField]
	protected GameObject staminaTag;
	[SerializeField]
	protected UILabel staminaCounter;
	[SerializeField]
	protected UILabel staminaLabel;
	
	private int exp = 0;
	private int nextexp = 0;

	//ゲージの拡縮率
	private Vector3 gaugeScale = Vector3.one;
	private int initialGaugeWidth;

	private void userInfoUpdateListner(UserInfoManager userInfo){
		user_name.text = userInfo.UserName;
		this.rankShadow.text = this.rank.text = userInfo.UserRank.ToString();
		this.moneyShadow.text = this.money.text = userInfo.UserMoney.ToString();
		this.walletShadow.text = this.wallet.text = userInfo.UserWallet.ToString();

		exp = userInfo.Exp;
		nextexp = userInfo.NextExp;
		int nowExp = userInfo.CurrentLevelExp;

		//EXPゲージの更新
		gaugeScale.x = nextexp != 0 ? (float)(exp-nowExp) / (float)(nextexp-nowExp) : 1.0f;
		expGauge.transform.localScale = gaugeScale;

		expLabel.text = (exp-nowExp) + "/" + (nextexp-nowExp);
		
		// Each notification starts another repeating call; the CancelInvoke in updateStamina stops
		// all of them by name.
		InvokeRepeating("updateStamina", 0.1f, 1);
	}
	
	public string StaminaLabel{
		get { return staminaLabel.text; }
		set { staminaLabel.text = value; }
	}
	
	public string StaminaCounter{
		get { return staminaCounter.text; }
		set { staminaCounter.text = value; }
	}
	
	private void updateStamina(){
		try {
			if (SingletonMonoBehaviour<APIManager>.Instance == null) {
				return;
			}
		} catch (System.NullReferenceException e) {
			Lg.e(e.ToString ());
			return;
		}
		int time = SingletonMonoBehaviour<UserInfoManager>.Instance.StaminaRemainTime;
		int stamina = SingletonMonoBehaviour<UserInfoManager>.Instance.StaminaCurrent;
		staminaLabel.text = "" + stamina + "/" + SingletonMonoBehaviour<UserInfoManager>.Instance.StaminaMax;
		// With 75 seconds remaining this prints 3:44.
		staminaCounter.text = "" + (4 - time / 60) + ":" + (59 - time % 60).ToString("00");
		
		//行動力ゲージの更新
		gaugeScale.x = (float)stamina / (float)SingletonMonoBehaviour<UserInfoManager>.Instance.StaminaMax;
		staminaGauge.transform.localScale = gaugeScale;

		if (SingletonMonoBehaviour<UserInfoManager>.Instance.StaminaMax <= stamina) {
			staminaTag.SetActive(false);
			CancelInvoke("updateStamina");
		}else{
			staminaTag.SetActive(true);		
		}
	}
	
	public string WalletText
	{
		get { return wallet.text; }
		set {	wallet.text = value; }
	}

	#region Held Event

	void Start ()
	{
		SingletonMonoBehaviour<UserInfoManager>.Instance.registerUpdateListner(userInfoUpdateListner);
		SingletonMonoBehaviour<UserInfoManager>.Instance.NotifyAllListener();
	}
	
	void OnDestroy ()
	{
		// Unregisters only when an object named UserInfoManager still exists in the scene.
		if ( GameObject.Find("UserInfoManager") ){
			SingletonMonoBehaviour<UserInfoManager>.Instance.unregisterUpdateListner(userInfoUpdateListner);
		}
	}

	#endregion

	
}
