/*
 * Sets up the evolution-material screen from the cached base unit and sends the evolution request.
 * Start reads the first evo_list entry and fills the material slots with the player's units, or
 * with placeholder data where units are missing. Along the way it turns canEvolv off when any
 * check fails: level, gold, material usability or team cost. The team-cost check arrives later
 * through a coroutine callback, so it can disable the button after updateButton has enabled it.
 * Evolve gathers the slot unit IDs, calls EvolutionComp, and on success hands the before unit, the
 * after unit and the slots to the UnitEvolvAnim scene.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class EvolvMaterialFrame : MonoBehaviour
{
	[SerializeField]
	protected UILabel money;
	[SerializeField]
	protected EvolvMaterial[] materialList;
	[SerializeField]
	protected UIButton applyButton;
	[SerializeField]
	protected UILabel applyButtonLabel;
	[SerializeField]
	protected UILabel cautionLabel;
	[SerializeField]
	protected GameObject ObjTouchGuard;

	/// <summary>
	/// beforeUnit is the cached base unit, and afterUnit is the master data of the evolved form.
	/// Evolve passes both on to the animation scene.
	/// </summary>
	private Dictionary<string, object> beforeUnit = null;
	private Dictionary<string, object> afterUnit = null;
	/// <summary>
	/// evoid and baseid are the two IDs that Evolve sends to EvolutionComp with the material unit
	/// IDs.
	/// </summary>
	private string evoid = null;
	private string baseid = null;
	/// <summary>
	/// Starts false and is only narrowed by the checks in Start; updateButton enables the button
	/// only while it is true.
	/// </summary>
	private bool canEvolv = false;

	void Start ()
	{
		int diffCost = 0;
		beforeUnit = Cache.getInstance().get( Defs.CACHE_KEY.UNIT_POWERUP_BASE ) as Dictionary<string, object>;
		Dictionary<string, object> data = beforeUnit;

		// The button stays disabled unless every check passes, including when no base unit is
		// cached.
		this.applyButtonLabel.color = Color.gray;
		this.applyButton.isEnabled = false;

		// ユニット情報が存在しているか
		if ( data != null ) {
			// 進化ベースユニットID
			this.baseid = Convert.ToString( data[ "u_unit_id" ] );

			// 進化素材情報
			List<object> evoList = data[ "evo_list" ] as List<object>;
			// Only the first evolution route is used, so evo_list must have at least one entry.
			Dictionary<string, object> evoData = evoList[ 0 ] as Dictionary<string, object>;
			List<object> materials = evoData[ "material_list" ] as List<object>;

			afterUnit = SingletonMonoBehaviour<UnitDataManager>.Instance.GetUnitDataByMUID(Convert.ToInt32( evoData[ "m_unit_id" ] ));

			this.evoid = Convert.ToString( evoData[ "evo_id" ] );

			// idx is shared across all material entries, so slots fill in order; materialList
			// needs at least as many slots as the sum of every num.
			int idx = 0;

			int addCoin = 0;

			string price = Convert.ToString( evoData[ "price" ] );
			addCoin = int.Parse( price );
			this.money.text = price;

			// 進化可否
			int level = Convert.ToInt32( data[ "level" ] );
			int levelMax = Convert.ToInt32( data[ "level_max" ] );
			bool foundReason = false;
			this.canEvolv = false;

			// Evolving needs the base at max level and a price strictly below the player's money.
			// With price 5000 and money 5000 the unit cannot evolve, and neither caution branch
			// below matches.
			if ( level == levelMax && ( addCoin < SingletonMonoBehaviour<UserInfoManager>.Instance.UserMoney ) ) {
				this.canEvolv = true;
			}
			else
			{
				if( level < levelMax ) {
					this.cautionLabel.text = "※LV不足です";
				}
				else if( SingletonMonoBehaviour<UserInfoManager>.Instance.UserMoney < addCoin ) {
					this.cautionLabel.text = "※ゴールドが不足しています";
				}
				// foundReason stops the material message inside the loop from overwriting the
				// level or gold message. The placeholder branch further down still overwrites it.
				foundReason = true;
			}

			// The price is shown in yellow whenever it is affordable, whatever the unit's level.
			if( addCoin < SingletonMonoBehaviour<UserInfoManager>.Instance.UserMoney ) {
				this.money.color = Color.yellow;
			}

			// ユーザ保持ユニットリストの取得

			foreach ( Dictionary<string, object> material in materials ) {
				int tmuid = Convert.ToInt32( material[ "m_unit_id" ] );
				int num = Convert.ToInt32( material[ "num" ] );
				
				List<object> units = SingletonMonoBehaviour<UnitDataManager>.Instance.FindUserUnitListByMUID( tmuid );

				int foundNum = 0;
				for( int i = 0; i < units.Count; i++ ) {
					// An unusable unit is skipped only while enough units remain to still reach
					// num. Example: num 2, three units, unit 0 in a team: 3-0+0=3>2, so it is
					// skipped and units 1 and 2 fill the slots.
					if ( !this.canUseMaterial( units[i] ) && ( units.Count - i + foundNum > num ) ) {
						continue;
					}
					
					foundNum++;
					// If an unusable unit had to be taken, it still fills the slot but blocks
					// evolving.
					this.canEvolv &= this.canUseMaterial( units[i] );
					if ( !this.canEvolv && ( !foundReason ) ) {
						this.cautionLabel.text = "※必要素材が不足しています";
					}
					this.materialList[idx++].UnitData = units[ i ] as Dictionary<string, object>;
					if ( foundNum >= num ) {
						break;
					}
				}

				// Missing materials are shown with the master data of the required unit, so the
				// empty slots display what is needed.
				if ( foundNum < num ) {
					Dictionary<string, object> dummy = SingletonMonoBehaviour<UnitDataManager>.Instance.GetUnitDataByMUID( tmuid );
					// A KNOWN status becomes KNOWN_BUT_NOT_OWNED and is written back into the
					// dictionary returned by GetUnitDataByMUID.
					UnitDataManager.State bookStatus = (UnitDataManager.State)Convert.ToInt32( dummy[ "book_status" ] );
					if( bookStatus == UnitDataManager.State.KNOWN ) {
						bookStatus = UnitDataManager.State.KNOWN_BUT_NOT_OWNED;
					}
					dummy[ "book_status" ] = bookStatus;

					for( ; foundNum < num; foundNum++ ) {
						this.materialList[idx++].UnitData = dummy;
					}
					this.canEvolv = false;
					this.cautionLabel.text = "※必要素材が不足しています";
				}
			}

			// A positive cost rise is the only case that needs the team check. Example: before 10,
			// after 15 gives 5.
			diffCost = Convert.ToInt32( afterUnit[ "cost" ] ) - Convert.ToInt32( beforeUnit["cost"] );
			if ( this.canEvolv && diffCost > 0 ) {
				string beforeUuid = Convert.ToString( beforeUnit[ "u_unit_id" ] );
				// The callback runs after updateButton, so on a cost overflow it turns the label
				// and button back off itself.
				StartCoroutine( SingletonMonoBehaviour<UnitDataManager>.Instance.GetTeamList( 
				delegate( List<UnitDataManager.Team> teamList ) {
					int costMax = SingletonMonoBehaviour<UserInfoManager>.Instance.TeamCostMax;

					bool isOver = false;
					foreach( UnitDataManager.Team t in teamList ) {
						bool find = false;
						int sum = 0;
						for( int posIndex = 0; posIndex < Defs.DECK_CHARA_MAX; posIndex++ ) {
							if ( t != null ) {
								Dictionary<string, object> tData = t.GetUnit(posIndex);
								if ( tData != null ) {
									find |= Convert.ToString( tData[ "u_unit_id" ] ).Equals( beforeUuid );
									sum += Convert.ToInt32( tData[ "cost" ] );
								}
							}
						}

						// A team overflows only if it holds the base unit. Example: sum 40,
						// diffCost 5, TeamCostMax 44 gives 45 > 44, which blocks evolving.
						isOver |= ( find ) && ( sum + diffCost ) > costMax;
						
						if( isOver ) {
							break;
						}
					}

					this.canEvolv &= !isOver; 
					if( isOver ) {
						this.cautionLabel.text = "※コストオーバーです";
						this.applyButtonLabel.color = Color.gray;
						this.applyButton.isEnabled = false;
					}
				} ) );
			}

			this.updateButton();
		}
	}

	// ボタン表示更新
	private void updateButton()
	{
		if ( !this.canEvolv ) {
			return;
		}
		
		this.cautionLabel.text = "※進化させるとLvは1に戻ります";
		this.applyButtonLabel.color = Color.white;
		this.applyButton.isEnabled = true;
	}

	// 進化
	public void Evolve()
	{
		// The touch guard and loading indicator stay up until the API callback hides them.
		ObjTouchGuard.SetActive(true);
		SingletonMonoBehaviour<MenuMain>.Instance.ShowLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);

		List<string> uuids = new List<string>();
		foreach( EvolvMaterial m in this.materialList ) {
			// Collection stops at the first slot whose UniqueUnitID is negative, so no later slot
			// is sent.
			if ( m.UniqueUnitID < 0 ) {
				break;
			}
			uuids.Add( m.UniqueUnitID.ToString() );
		}

		StartCoroutine( SingletonMonoBehaviour<APIManager>.Instance.EvolutionComp( this.evoid, this.baseid, uuids.ToArray(), delegate( APIResult result ) {
			ObjTouchGuard.SetActive(false);
			SingletonMonoBehaviour<MenuMain>.Instance.HideLoadingIndicator(Defs.LOADING_INDICATOR_TYPE.STANDARD);
			
			// Retry reruns the whole of Evolve, which shows the guard again and rebuilds the ID
			// list.
			if (result.apiStatus == APIResult.STATUS.RETRY) {
				SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog (delegate() {
					this.Evolve ();
				}, delegate() 
				{
					
				});
				return;
			} else if (result.apiStatus == APIResult.STATUS.NG) {
				SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog(result.apiMessage,delegate() {
					
				});
				return;
			}
			else if ( result.apiStatus != APIResult.STATUS.OK ) {
				return;
			}

			// These three keys are what UnitEvolvAnim.Awake reads back from the scene message.
			Dictionary<string, object> message = new Dictionary<string, object>();
			message[ "before" ] = this.beforeUnit;
			message[ "after" ] = this.afterUnit;
			message[ "materials" ] = this.materialList;

			Dictionary<string, object> resultData = result.data[ "result" ] as Dictionary<string, object>;
			// The money returned by the server replaces the local value before listeners are told
			// of the change.
			SingletonMonoBehaviour<UserInfoManager>.Instance.UserMoney = Convert.ToInt32( resultData[ "money" ] );
			SingletonMonoBehaviour<UserInfoManager>.Instance.NotifyAllListener();

			SingletonMonoBehaviour<UnitDataManager>.Instance.refreshUserUnit();

			SingletonMonoBehaviour<MenuMain>.Instance.pushScene(MenuMain.Scenes.UnitEvolvAnim, message);

		} ) );
	}

	// 素材に使用できるユニットか
	private bool canUseMaterial( object obj )
	{
		// A unit is usable as material only if it is neither in a team (is_team) nor locked
		// (is_lock).
		Dictionary<string, object> data = obj as Dictionary<string, object>;
		bool isUsed = false;
		isUsed |= Convert.ToInt32( data[ "is_team" ] ) > 0;
		isUsed |= Convert.ToInt32( data[ "is_lock" ] ) > 0;
		return !isUsed;
	}
}
