/*
 * Fills one side of the evolution before/after panel. With isBase set it shows the cached base
 * unit and its team marker. Otherwise it shows the evolved form from the first evo_list entry,
 * tinted by its book status. Its stats are coloured against the base: red when lower, yellow when
 * higher, white when equal. The non-base side also runs the same team-cost check as the material
 * screen and shows costOver if evolving would exceed TeamCostMax.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EvolvUnitFrame : MonoBehaviour
{
	/// <summary>
	/// Set in the inspector; it decides whether this frame shows the base unit or its evolved form.
	/// </summary>
	[SerializeField]
	protected bool isBase = false;
	[SerializeField]
	protected ThumbnailButton thumbnail;
	[SerializeField]
	protected UISprite leaderSkillSprite;
	[SerializeField]
	protected UISprite skillSprite;
	[SerializeField]
	protected UILabel parameters;
	[SerializeField]
	protected GameObject costOver;
	[SerializeField]
	protected GameObject team;

	void Start()
	{
		bool isCostOver = false;
		int diffCost = 0;
		var data = Cache.getInstance().get( Defs.CACHE_KEY.UNIT_POWERUP_BASE ) as Dictionary<string, object>;
		Dictionary<string, object> dataBase = null;
		string beforeUuid = string.Empty;

		if( data != null ) {
			object dummy;
			// dataBase keeps the base unit for the comparisons below, while data is replaced with
			// the evolved form's master data.
			if( !isBase ) {
				dataBase = data;
				int beforeCost = Convert.ToInt32( data[ "cost" ] );
				beforeUuid = Convert.ToString( data[ "u_unit_id" ] );
				var evoList = data[ "evo_list" ] as List<object>;
				var evoData = evoList[ 0 ] as Dictionary<string, object>;
				int muid = Convert.ToInt32( evoData[ "m_unit_id" ] );

				data = SingletonMonoBehaviour<UnitDataManager>.Instance.GetUnitDataByMUID(muid);

				// UNKNOWN and KNOWN each get their own grey tint; any other status keeps the
				// thumbnail's current colour.
				UnitDataManager.State bookStatus = (UnitDataManager.State)Convert.ToInt32(data[ "book_status" ]);
				if( bookStatus == UnitDataManager.State.UNKNOWN ) {
					this.thumbnail.GetComponent<EvolvMaterial>().color = new Color( 0.125490196f, 0.125490196f, 0.125490196f );
				}
				else if( bookStatus == UnitDataManager.State.KNOWN ) {
					this.thumbnail.GetComponent<EvolvMaterial>().color = new Color( 0.470588235f, 0.470588235f, 0.470588235f );
				}

				// diffCost is evolved cost minus base cost; only a positive value triggers the
				// team check.
				diffCost = Convert.ToInt32( data["cost"] ) - beforeCost;
				
			}
			else if ( team != null ){
				// Only the base frame shows the team marker, and only when a team object is
				// assigned.
				team.SetActive( Convert.ToInt32( data[ "is_team" ] ) != 0 );
			}

			// サムネイル
			this.thumbnail.UnitData = data;

			// レフトサイド
			int lv = Convert.ToInt32( data.TryGetValue( "level", out dummy ) ? dummy : "1" );
			int lvMax = Convert.ToInt32( data.TryGetValue( "level_max", out dummy ) ? dummy : "5" );
			int bornHP = Convert.ToInt32( data.TryGetValue( "hp", out dummy ) ? dummy : "10" );
			int bornATK = Convert.ToInt32( data.TryGetValue( "attack", out dummy ) ? dummy : "10" );
			int bornRCV = Convert.ToInt32( data.TryGetValue( "recovery", out dummy ) ? dummy : "10" );

			Dictionary<string, object> skill = data.TryGetValue( "unit_skill", out dummy ) ? dummy as Dictionary<string, object> : new Dictionary<string, object>();
			int slv = Convert.ToInt32( skill.TryGetValue( "skill_level", out dummy ) ? dummy : "0" );
			int slvMax = Convert.ToInt32( skill.TryGetValue( "skill_level_max", out dummy ) ? dummy : "0" );
			int skillId = Convert.ToInt32( skill.TryGetValue( "skill_id", out dummy ) ? dummy : "0" );
			// A unit with no skill (id 0) gets the same grey sprite name as a missing leader
			// skill.
			if( skillId == 0 ) {
				this.skillSprite.spriteName = "icon_lskill_g";
			}

			Dictionary<string, object> leaderskill = data.TryGetValue( "leader_skill", out dummy ) ? dummy as Dictionary<string, object> : new Dictionary<string, object>();
			int leaderSkillId = Convert.ToInt32( leaderskill.TryGetValue( "skill_id", out dummy ) ? dummy : "0" );
			if( leaderSkillId == 0 ) {
				leaderSkillSprite.spriteName = "icon_lskill_g";
			}

			string lvColor = string.Empty;
			string slvColor = string.Empty;
			string hpColor = string.Empty;
			string atkColor = string.Empty;
			string rcvColor = string.Empty;
			if( !isBase ) {
				// The evolved skill level starts at 1 if a skill exists and at 0 if not. It keeps
				// the base level only when the skill ID is unchanged. Example: base skill 12 at
				// level 3, evolved skill 12 gives 3; evolved skill 20 gives 1.
				slv = 0;
				if ( skillId > 0 ) {
					slv = 1;
				}
				int baseslv = 0;
				var dataBaseSkill = dataBase[ "unit_skill" ] as Dictionary<string, object>;
				if( dataBaseSkill != null ) {
					int baseskillId = Convert.ToInt32( dataBaseSkill.TryGetValue( "skill_id", out dummy ) ? dummy : "0" );
					if( baseskillId > 0 ) {
						baseslv = Convert.ToInt32( dataBaseSkill.TryGetValue( "skill_level", out dummy ) ? dummy : "0" );
						if( baseskillId == skillId ) {
							slv = baseslv;
						}
					}
				}

				// These are colour tags embedded in the label text. A missing base value compares
				// as 0, so any positive evolved value shows yellow.
				string minusColor = "[FF0000]";
				string plusColor = "[FFFF00]";
				string whiteColor = "[FFFFFF]";
				lvColor = whiteColor;
				slvColor = whiteColor;
				hpColor = whiteColor;
				atkColor = whiteColor;
				rcvColor = whiteColor;
				int target = Convert.ToInt32( dataBase.TryGetValue( "level", out dummy ) ? dummy : 0 );
				if( lv < target ) { lvColor = minusColor; }else if( lv > target ) { lvColor = plusColor; }
				target = Convert.ToInt32( dataBase.TryGetValue( "hp", out dummy ) ? dummy : 0 );
				if( bornHP < target ) { hpColor = minusColor; }else if( bornHP > target ) { hpColor = plusColor; }
				target = Convert.ToInt32( dataBase.TryGetValue( "attack", out dummy ) ? dummy : 0 );
				if( bornATK < target ) { atkColor = minusColor; }else if( bornATK > target ) { atkColor = plusColor; }
				target = Convert.ToInt32( dataBase.TryGetValue( "recovery", out dummy ) ? dummy : 0 );
				if( bornRCV < target ) { rcvColor = minusColor; }else if( bornRCV > target ) { rcvColor = plusColor; }
				if( slv < baseslv ) { slvColor = minusColor; }else if( slv > baseslv ) { slvColor = plusColor; }
			}

			// レフトサイド更新
			string text = string.Empty;
			string lvLabel = lv.ToString();
			// A value equal to its maximum shows the max label. Skill level 0 is checked first, so
			// a unit without a skill shows "-" even when slvMax is also 0.
			if( lv == lvMax ) {
				lvLabel = "最大";
			}
			string slvLabel = string.Empty;
			if( slv == 0 ) {
				slvLabel = "-";
			}else if( slv == slvMax ) {
				slvLabel = "最大";
			}else{
				slvLabel = slv.ToString();
			}

			// The five lines must stay in this order: level, skill level, HP, attack, recovery.
			text += lvColor + lvLabel + "\n";
			text += slvColor + slvLabel + "\n";
			text += hpColor + bornHP + "\n";
			text += atkColor + bornATK + "\n";
			text += rcvColor + bornRCV;
			this.parameters.text = text;

			// Any team that holds the base unit and would exceed TeamCostMax after adding diffCost
			// turns costOver on.
			if ( !isBase && diffCost > 0 ){
				StartCoroutine( SingletonMonoBehaviour<UnitDataManager>.Instance.GetTeamList( 
				delegate( List<UnitDataManager.Team> teamList ) {
					int costMax = SingletonMonoBehaviour<UserInfoManager>.Instance.TeamCostMax;
					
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
						
						isCostOver |= ( find ) && ( sum + diffCost ) > costMax;
						if( isCostOver ) {
							break;
						}
					}

					this.costOver.SetActive( isCostOver );
				} ) );
			}
		}
	}
}
