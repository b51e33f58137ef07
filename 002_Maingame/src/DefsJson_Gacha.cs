/*
 * Holds the JSON key names that the client uses to read responses from the PHP API, grouped by the
 * payload they belong to: API status, user info, quests and stages, user detail, supporters,
 * friends, teams, units, main game config/enemy/result, gacha list, recommended units and gacha
 * draws. The class has no logic and is internal, so it is visible only inside its own assembly.
 * Many constants in different groups share one literal, such as "name", "level", "mid" or
 * "skill_name". A lookup therefore finds the right field only when it is applied to the correct
 * nested object. Being const, each value is copied into the code that uses it at compile time.
 */
using UnityEngine;

/// <summary>
/// ガチャ　統合ファイル
/// </summary>
internal static class DefsJson_Gacha {
	
	/// <summary>
	/// PHPAPI JSON KEY API RESULT
	/// </summary>
	public const string JSON_KEY_API_STATUS					= "api_status";
	public const string JSON_KEY_API_MESSAGE				= "api_message";
	/// <summary>
	/// The lookup matches this literal, not the constant's name, so the spelling has to stay
	/// exactly what the server sends, or the access time will not be found.
	/// </summary>
	public const string JSON_KEY_ACCESS_TIME				= "accsess_time";
	
	/// <summary>
	/// PAHPAPI USE INFORMATION JSON KEY
	/// </summary>
	public const string JSON_KEY_USER_INFO_PAYLOAD			= "user_info";
	/// <summary>
	/// "mid" is also the literal for the user detail, friend and gacha draw mid keys, so the same
	/// text names a field in several different payloads.
	/// </summary>
	public const string JSON_KEY_USER_INFO_MID				= "mid";
	public const string JSON_KEY_USER_INFO_NICKNAME			= "nickname";
	public const string JSON_KEY_USER_INFO_EXP				= "exp";
	public const string JSON_KEY_USER_INFO_NEXT_EXP			= "next_exp";
	/// <summary>
	/// The constant is called RANK, but the key it reads is "level", which is the same literal used
	/// by the team, friend, supporter and unit level keys.
	/// </summary>
	public const string JSON_KEY_USER_INFO_RANK				= "level";
	public const string JSON_KEY_USER_INFO_STAMINA			= "action_pt";
	public const string JSON_KEY_USER_INFO_STAMINA_MAX		= "action_max";
	/// <summary>
	/// The stamina timestamp is read from "last_update", the same key the user detail and friend
	/// groups use for their own update time.
	/// </summary>
	public const string JSON_KEY_USER_INFO_STAMINA_TIME		= "last_update";
	public const string JSON_KEY_USER_INFO_TEAM_COST_MAX	= "team_cost";
	public const string JSON_KEY_USER_INFO_MONEY			= "money";
	public const string JSON_KEY_USER_INFO_WALLET			= "wallet";
	public const string JSON_KEY_USER_INFO_GACHA_PT			= "gacha_pt";
	public const string JSON_KEY_USER_INFO_UNIT_MAX			= "unit_max";
	public const string JSON_KEY_USER_INFO_FRIEND_COUNT		= "friend_cnt";
	public const string JSON_KEY_USER_INFO_FRIEND_MAX		= "friend_max";
	public const string JSON_KEY_USER_INFO_SCREEN_ID		= "screen_id";
	
	/// <summary>
	/// PHPAPI QUEST JSON KEY
	/// </summary>
	public const string JSON_KEY_QUEST_TYPE					= "quest_datas";
	public const string JSON_KEY_QUEST_PAYLOAD				= "quests";
	/// <summary>
	/// The quest area name, bonus name and stage name all read "name", so which value comes back
	/// depends only on the object the lookup runs against.
	/// </summary>
	public const string JSON_KEY_QUEST_AREANAME				= "name";
	public const string JSON_KEY_QUEST_ID					= "quest_id";
	public const string JSON_KEY_QUEST_BONUS				= "bonus";
	public const string JSON_KEY_QUEST_BONUS_NAME			= "name";
	public const string JSON_KEY_QUEST_BONUS_NUM			= "num";
	public const string JSON_KEY_QUEST_BONUS_START			= "start_time";
	public const string JSON_KEY_QUEST_BONUS_END			= "end_time";
	/// <summary>
	/// Quest status and stage status (113) share "status", so they differ only by the quest or
	/// stage object they are read from.
	/// </summary>
	public const string JSON_KEY_QUEST_STATUS				= "status";
	public const string JSON_KEY_STAGE_PAYLOAD				= "stages";
	public const string JSON_KEY_STAGE_ID					= "stage_id";
	public const string JSON_KEY_STAGE_NAME					= "name";
	public const string JSON_KEY_STAGE_EXPLA				= "expla";
	public const string JSON_KEY_STAGE_STAMINA				= "stamina";
	public const string JSON_KEY_STAGE_BATTLE_CNT			= "battle_count";
	public const string JSON_KEY_STAGE_STATUS				= "status";
	public const string JSON_KEY_STAGE_ACHIEVE_CNT			= "achieve_cnt";
	public const string JSON_KEY_STAGE_REWARDS				= "stage_rewards";
	
	/// <summary>
	/// PHPAPI User Detail JSON KEY
	/// </summary>
	public const string JSON_KEY_USER_DETAIL_PAYLOAD		= "user_detail";
	public const string JSON_KEY_USER_DETAIL_NAME			= "name";
	public const string JSON_KEY_USER_DETAIL_MID			= "mid";
	public const string JSON_KEY_USER_DETAIL_SCREEN_ID		= "screen_id";
	public const string JSON_KEY_USER_DETAIL_LEVEL			= "level";
	public const string JSON_KEY_USER_DETAIL_LAST_UPDATE	= "last_update";
	/// <summary>
	/// "leader_unit" is shared by the user detail, supporter, friend and team groups, and each
	/// reads it from its own payload.
	/// </summary>
	public const string JSON_KEY_USER_DETAIL_LEADER_UNIT	= "leader_unit";
	
	/// <summary>
	/// PHPAPI Supporter JSON KEY
	/// </summary>
	public const string JSON_KEY_SUPPORTER_PAYLOAD			= "user_supporters";
	public const string JSON_KEY_SUPPORTER_NAME				= "name";
	public const string JSON_KEY_SUPPORTER_IS_FRIEND		= "is_friend";
	public const string JSON_KEY_SUPPORTER_LEVEL			= "level";
	public const string JSON_KEY_SUPPORTER_LEADER_UNIT		= "leader_unit";
	
	/// <summary>
	/// PHPAPI Friend JSON KEY
	/// </summary>
	public const string JSON_KEY_FRIEND_PAYLOAD				= "friends";
	/// <summary>
	/// Pending applications are listed under "apply_users", apart from the "friends" list, but
	/// their entries are read with the same friend field keys below.
	/// </summary>
	public const string JSON_KEY_FRIEND_APPLY_PAYLOAD		= "apply_users";
	public const string JSON_KEY_FRIEND_NAME				= "name";
	public const string JSON_KEY_FRIEND_MID					= "mid";
	public const string JSON_KEY_FRIEND_SCREEN_ID			= "screen_id";
	public const string JSON_KEY_FRIEND_LEVEL				= "level";
	public const string JSON_KEY_FRIEND_IS_FRIEND			= "is_friend";
	public const string JSON_KEY_FRIEND_IS_FAVORITE			= "is_favorite";
	public const string JSON_KEY_FRIEND_IS_REQUEST			= "is_request";
	public const string JSON_KEY_FRIEND_LAST_UPDATE			= "last_update";
	public const string JSON_KEY_FRIEND_LEADER_UNIT			= "leader_unit";
	/// <summary>
	/// The friend's unit unique id uses "u_unit_id", the same literal as JSON_KEY_UNIT_UNIQUE_ID.
	/// </summary>
	public const string JSON_KEY_FRIEND_UNIT_UNIQUE_ID		= "u_unit_id";
	
	
	/// <summary>
	/// PHPAPI Team Data JSON KEY
	/// </summary>
	public const string JSON_KEY_U_TEAMS					= "user_teams";
	public const string JSON_KEY_U_TEAMS_NUMBER				= "number";
	public const string JSON_KEY_U_TEAMS_ACTIVE				= "active_flg";
	public const string JSON_KEY_U_TEAMS_TOTAL_ATTACK		= "total_attack";
	public const string JSON_KEY_U_TEAMS_TOTAL_RECOVERY		= "total_recovery";
	public const string JSON_KEY_U_TEAMS_LEADER_UNIT		= "leader_unit";
	public const string JSON_KEY_U_TEAMS_LEADER_SKILL		= "leader_skill";
	public const string JSON_KEY_U_TEAMS_LEADER_SKILL_NAME	= "skill_name";
	public const string JSON_KEY_U_TEAMS_LEADER_SKILL_EXPLA	= "skill_expla";
	/// <summary>
	/// The friend skill key has the same literal as the leader skill key (163), and so do the name
	/// (167/164) and explanation (168/165) keys. Read from one object, each pair returns the same
	/// entry.
	/// </summary>
	public const string JSON_KEY_U_TEAMS_FRIEND_SKILL		= "leader_skill";
	public const string JSON_KEY_U_TEAMS_FRIEND_SKILL_NAME	= "skill_name";
	public const string JSON_KEY_U_TEAMS_FRIEND_SKILL_EXPLA	= "skill_expla";
	/// <summary>
	/// With leader_unit, the four sub-unit keys sub1_unit to sub4_unit name five unit slots in each
	/// team entry.
	/// </summary>
	public const string JSON_KEY_U_TEAMS_SUB1_UNIT			= "sub1_unit";
	public const string JSON_KEY_U_TEAMS_SUB2_UNIT			= "sub2_unit";
	public const string JSON_KEY_U_TEAMS_SUB3_UNIT			= "sub3_unit";
	public const string JSON_KEY_U_TEAMS_SUB4_UNIT			= "sub4_unit";
	public const string JSON_KEY_U_TEAMS_LEVEL				= "level";
	
	
	/// <summary>
	/// PHPAPI Team Info JSON KEY
	/// </summary>
	public const string JSON_KEY_USER_TEAM_INFO				= "user_team_info";
	/// <summary>
	/// "active_team_no" in the team info payload sits apart from the per-team "active_flg" (159),
	/// so the active team can be read from either place.
	/// </summary>
	public const string JSON_KEY_TEAM_ACTIVE_NO				= "active_team_no";
	public const string JSON_KEY_TEAM_LIST 					= "team_list";
	
	/// <summary>
	/// PHPAPI UNIT JSON KEY
	/// </summary>
	public const string JSON_KEY_UNIT_LIST					= "unit_list";
	public const string JSON_KEY_UNIT_NAME					= "name";
	public const string JSON_KEY_UNIT_PRICE					= "price";
	public const string JSON_KEY_UNIT_UNIQUE_ID				= "u_unit_id";
	/// <summary>
	/// "m_unit_id" and "u_unit_id" (189) differ only in their prefix, so swapping the two constants
	/// would read a different id field without any error.
	/// </summary>
	public const string JSON_KEY_UNIT_ID					= "m_unit_id";
	public const string JSON_KEY_UNIT_ATTACK				= "attack";
	public const string JSON_KEY_UNIT_HP					= "hp";
	/// <summary>
	/// Heal values are read from keys that say "recovery": "recovery" here, then "recovery_max"
	/// (229) and "base_recovery" (232).
	/// </summary>
	public const string JSON_KEY_UNIT_HEAL					= "recovery";
	public const string JSON_KEY_UNIT_COST					= "cost";
	public const string JSON_KEY_UNIT_LEVEL					= "level";
	public const string JSON_KEY_UNIT_MAX_LEVEL				= "level_max";
	public const string JSON_KEY_UNIT_RARITY				= "rarity";
	public const string JSON_KEY_UNIT_TYPE					= "unit_type";
	public const string JSON_KEY_UNIT_SUB_TYPE				= "unit_sub_type";
	/// <summary>
	/// The type id and the type "name" are read inside the object under "unit_type" (198). The
	/// recommended-unit keys at 303 and 304 use the same literals.
	/// </summary>
	public const string JSON_KEY_UNIT_TYPE_ID				= "type_id";
	public const string JSON_KEY_UNIT_TYPE_NAME				= "name";
	public const string JSON_KEY_UNIT_ELEMENT_ID			= "element_id";
	public const string JSON_KEY_UNIT_SUB_ELEMENT_ID		= "sub_element_id";
	public const string JSON_KEY_UNIT_LEADER_SKILL			= "leader_skill";
	public const string JSON_KEY_UNIT_LEADER_SKILL_ID		= "skill_id";
	public const string JSON_KEY_UNIT_LEADER_SKILL_NAME		= "skill_name";
	public const string JSON_KEY_UNIT_LEADER_SKILL_EXPLA	= "skill_expla";
	/// <summary>
	/// The unit skill object uses the same skill_id, skill_name and skill_expla literals as the
	/// leader skill object (204–207). It adds turn, level and max level.
	/// </summary>
	public const string JSON_KEY_UNIT_SKILL					= "unit_skill";
	public const string JSON_KEY_UNIT_SKILL_ID				= "skill_id";
	public const string JSON_KEY_UNIT_SKILL_NAME			= "skill_name";
	public const string JSON_KEY_UNIT_SKILL_TURN			= "skill_turn";
	public const string JSON_KEY_UNIT_SKILL_EXPLA			= "skill_expla";
	public const string JSON_KEY_UNIT_SKILL_LEVEL			= "skill_level";
	public const string JSON_KEY_UNIT_SKILL_MAX_LEVEL		= "skill_max_level";
	public const string JSON_KEY_UNIT_ENTRY_TIME			= "entry_time";
	public const string JSON_KEY_UNIT_IS_NEW				= "is_new";
	public const string JSON_KEY_UNIT_IS_TEAM				= "is_team";
	public const string JSON_KEY_UNIT_IS_LOCK				= "is_lock";
	public const string JSON_KEY_UNIT_IS_MATERIAL			= "is_material";
	/// <summary>
	/// The BASE_EXP constant reads "comp_exp", so the constant name and the wire key do not match.
	/// </summary>
	public const string JSON_KEY_UNIT_BASE_EXP				= "comp_exp";
	public const string JSON_KEY_UNIT_TOTAL_EXP				= "total_exp";
	public const string JSON_KEY_UNIT_HP_TREND				= "hp_trend";
	public const string JSON_KEY_UNIT_AT_TREND				= "at_trend";
	public const string JSON_KEY_UNIT_DF_TREND				= "df_trend";
	public const string JSON_KEY_UNIT_LV_UP_TYPE			= "level_up_type";
	/// <summary>
	/// The UNIT_STATUS constant reads "book_status".
	/// </summary>
	public const string JSON_KEY_UNIT_STATUS				= "book_status";
	public const string JSON_KEY_UNIT_MAX_ATTACK			= "attack_max";
	public const string JSON_KEY_UNIT_MAX_HP				= "hp_max";
	public const string JSON_KEY_UNIT_MAX_HEAL				= "recovery_max";
	/// <summary>
	/// The MIN stat constants read the "base_" keys, and the MAX constants (227–229) read the
	/// "_max" keys.
	/// </summary>
	public const string JSON_KEY_UNIT_MIN_ATTACK			= "base_attack";
	public const string JSON_KEY_UNIT_MIN_HP				= "base_hp";
	public const string JSON_KEY_UNIT_MIN_HEAL				= "base_recovery";
	/// <summary>
	/// Inside each evo_list entry, the target unit id reads "m_unit_id" and the cost reads "price".
	/// These are the same literals as JSON_KEY_UNIT_ID and JSON_KEY_UNIT_PRICE.
	/// </summary>
	public const string JSON_KEY_UNIT_EVO_LIST				= "evo_list";
	public const string JSON_KEY_UNIT_EVO_ID				= "evo_id";
	public const string JSON_KEY_UNIT_EVO_UNIT_ID			= "m_unit_id";
	public const string JSON_KEY_UNIT_EVO_PRICE				= "price";
	public const string JSON_KEY_UNIT_EVO_MATERIAL_LIST		= "material_list";
	/// <summary>
	/// "num" is also the literal for the quest bonus count key (103).
	/// </summary>
	public const string JSON_KEY_UNIT_EVO_UNIT_NUM			= "num";
	/// <summary>
	/// The level-up master list is read as its own top-level key, apart from the unit list.
	/// </summary>
	public const string JSON_KEY_LV_UP_MASTER				= "level_up_master_list";
	
	/// <summary>
	/// PHPAPI メインゲーム JSON KEY
	/// </summary>
	public const string JSON_KEY_MAINGAME_CONF 						= "quest_games_conf";			//コンフィグ
	public const string JSON_KEY_MAINGAME_CONF_BACKGROUD_ID 		= "background_id";				//背景ID
	public const string JSON_KEY_MAINGAME_CONF_BOSS_AREA_ID 		= "boss_area_id";				//ボスエリアID
	/// <summary>
	/// The six config keys conf_1 to conf_6 differ only in their trailing digit.
	/// </summary>
	public const string JSON_KEY_MAINGAME_CONF_CONF_1 				= "conf_1";						//コンフィグ１
	public const string JSON_KEY_MAINGAME_CONF_CONF_2 				= "conf_2";						//コンフィグ２
	public const string JSON_KEY_MAINGAME_CONF_CONF_3 				= "conf_3";						//コンフィグ３
	public const string JSON_KEY_MAINGAME_CONF_CONF_4 				= "conf_4";						//コンフィグ４
	public const string JSON_KEY_MAINGAME_CONF_CONF_5 				= "conf_5";						//コンフィグ５
	public const string JSON_KEY_MAINGAME_CONF_CONF_6 				= "conf_6";						//コンフィグ６
	public const string JSON_KEY_MAINGAME_CONF_STAGE_ID 			= "stage_id";					//ステージID
	public const string JSON_KEY_MAINGAME_CONF_STAGE_TIMER 			= "stage_timer";				//ステージタイマー
	public const string JSON_KEY_MAINGAME_ENEMY 					= "quest_games_enemy";			//敵情報
	public const string JSON_KEY_MAINGAME_ENEMY_QUEST_KEY 			= "quest_key";					//クエストキー
	public const string JSON_KEY_MAINGAME_ENEMY_AREAS 				= "areas";						//エリア情報
	public const string JSON_KEY_MAINGAME_ENEMY_AREA_NO 			= "area_no";					//エリア番号
	public const string JSON_KEY_MAINGAME_ENEMY_ENEMIES 			= "enemies";					//敵情報
	public const string JSON_KEY_MAINGAME_ENEMY_ATTACK_TURN 		= "attack_turn";				//敵攻撃ターン
	public const string JSON_KEY_MAINGAME_ENEMY_START_TURN 			= "start_turn";					//土台開始ターン
	public const string JSON_KEY_MAINGAME_ENEMY_DROP_TYPE 			= "drop_type";					//ドロップタイプ
	public const string JSON_KEY_MAINGAME_ENEMY_DROP_RARE 			= "drop_rare";					//ドロップレアリティ
	public const string JSON_KEY_MAINGAME_ENEMY_DROP_MONEY 			= "drop_money";					//ドロップゴールド
	/// <summary>
	/// "get_money" is also the literal for the result amount key (281), so the enemy and result
	/// payloads use the same key.
	/// </summary>
	public const string JSON_KEY_MAINGAME_ENEMY_GET_MONEY			= "get_money";					//獲得資金
	public const string JSON_KEY_MAINGAME_ENEMY_ENEMY_ATTACK 		= "enemy_attack";				//敵攻撃力
	public const string JSON_KEY_MAINGAME_ENEMY_ENEMY_DEFENCE 		= "enemy_defence";				//敵防御力
	public const string JSON_KEY_MAINGAME_ENEMY_ENEMY_HP 			= "enemy_hp";					//敵HP
	public const string JSON_KEY_MAINGAME_ENEMY_ELEMENT 			= "element";					//属性
	public const string JSON_KEY_MAINGAME_ENEMY_ENEMY_ID 			= "enemy_id";					//敵ID
	public const string JSON_KEY_MAINGAME_ENEMY_GET_EXP 			= "get_exp";					//獲得経験値
	public const string JSON_KEY_MAINGAME_ENEMY_SKILL1 				= "skill1";						//敵技１
	public const string JSON_KEY_MAINGAME_ENEMY_SKILL2 				= "skill2";						//敵技２
	public const string JSON_KEY_MAINGAME_ENEMY_SKILL3 				= "skill3";						//敵技３
	public const string JSON_KEY_MAINGAME_ENEMY_SKILL_EFFECT_ID 	= "skill_effect_id";					//敵技エフェクトＩＤ
	public const string JSON_KEY_MAINGAME_ENEMY_SKILL_EXEC_PER 		= "skill_exec_per";				//敵技発動率
	/// <summary>
	/// Enemy skill id and name use the same "skill_id" and "skill_name" literals as the unit skill
	/// keys.
	/// </summary>
	public const string JSON_KEY_MAINGAME_ENEMY_SKILL_ID 			= "skill_id";					//敵技ＩＤ
	public const string JSON_KEY_MAINGAME_ENEMY_SKILL_NAME 			= "skill_name";					//敵技名
	public const string JSON_KEY_MAINGAME_ENEMY_SKILL_TYPE 			= "skill_type";					//敵技タイプ
	/// <summary>
	/// The result payload key has no s after "game", unlike the config and enemy keys, which use
	/// "quest_games".
	/// </summary>
	public const string JSON_KEY_MAINGAME_RESULT					= "quest_game_result";					//リザルト
	public const string JSON_KEY_MAINGAME_RESULT_GETMONEY				= "get_money";				//取得金額
	public const string JSON_KEY_MAINGAME_RESULT_QUEST_NAME				= "quest_name";				//クエスト名
	public const string JSON_KEY_MAINGAME_RESULT_STAGE_NAME				= "stage_name";				//ステージ名
	public const string JSON_KEY_MAINGAME_RESULT_GETEXP					= "get_exp";				//獲得経験値
	/// <summary>
	/// The key uses the UNIT prefix but sits with the main game result keys, which suggests it is
	/// read from the result payload.
	/// </summary>
	public const string JSON_KEY_UNIT_FIRST_GET							= "first_get";				//初入手ユニット
	/// <summary>
	/// PHPAPI ガチャ一覧JSON KEY
	/// </summary>
	public const string JSON_KEY_GACHA_GACHALIST					= "gacha_list"; 			//ガチャリスト
	/// <summary>
	/// Each entry of the gacha list is read with the keys from here to img_url (297).
	/// </summary>
	public const string JSON_KEY_GACHA_GACHANAME					= "gacha_name"; 			//ガチャ名
	public const string JSON_KEY_GACHA_RECOMMEND_UNIT_LIST 			= "recommend_unit_list";	//注目ユニット
	public const string JSON_KEY_GACHA_GACHAEXPLA					= "gacha_expla";			//ガチャ説明文
	public const string JSON_KEY_GACHA_GACHATYPE					= "gacha_type";				//ガチャタイプ(１＝スターターガチャ、２＝シックスガチャ、３＝スタンダードガチャ)
	/// <summary>
	/// The pay type is a numeric code with seven values, 0 to 6. Code that branches on it has to
	/// handle each value the server can send.
	/// </summary>
	public const string JSON_KEY_GACHA_PAYTYPE						= "pay_type";				//ガチャライン（０＝無料レア、１＝無料ノーマル、２＝無料クリスタル、３＝有料クリスタル、４＝ライン決済、５＝会員ガチャ１回限り、６＝会員ガチャ回数制限あり）
	/// <summary>
	/// The wallet code takes only the two values listed, so it is narrower than the pay type codes
	/// above it.
	/// </summary>
	public const string JSON_KEY_GACHA_PAYTWALLET					= "pay_wallet";				//ガチャ購入時に使用する通貨の種類（１＝無料クリスタル、２＝有料クリスタル）	
	/// <summary>
	/// The gacha id uses the plain key "id", which has no group prefix.
	/// </summary>
	public const string JSON_KEY_GACHA_ID							= "id";						//ガチャＩＤ
	/// <summary>
	/// The value is a URL string for the gacha image.
	/// </summary>
	public const string JSON_KEY_GACHA_IMG							= "img_url";					//ガチャ画像URL
	
	/// <summary>
	/// PHPAPI recommend_unit_list JSON KEY
	/// </summary>
	public const string JSON_KEY_GACHA_RECOMMEND_UNIT_TYPE 				= "unit_type";		//指定ユニットの属性情報
	public const string JSON_KEY_GACHA_RECOMMEND_UNIT_TYPE_ID 			= "type_id";		//属性ID
	public const string JSON_KEY_GACHA_RECOMMEND_UNIT_TYPE_NAME 			= "name";			//属性名
	/// <summary>
	/// The recommended unit's leader skill and unit skill keys (305–313) use the same literals as
	/// the unit leader skill and unit skill keys. They differ only in the constant names.
	/// </summary>
	public const string JSON_KEY_GACHA_RECOMMEND_LEADER_SKILL 				= "leader_skill";	//指定ユニットのリーダースキル情報
	public const string JSON_KEY_RECOMMEND_LEADER_SKILL_NAME 				= "skill_name";		//リーダースキル名
	public const string JSON_KEY_RECOMMEND_LEADER_SKILL_EXPLA 				= "skill_expla";	//リーダースキル説明文
	public const string JSON_KEY_GACHA_RECOMMEND_UNIT_SKILL 				= "unit_skill";		//指定ユニットのスキル情報
	public const string JSON_KEY_RECOMMEND_UNIT_SKILL_ID 					= "skill_id";		//スキルＩＤ
	public const string JSON_KEY_RECOMMEND_UNIT_SKILL_LEVEL 				= "skill_level";	//スキルレベル
	/// <summary>
	/// Like JSON_KEY_UNIT_SKILL_TURN, the recommended unit's skill turn reads "skill_turn".
	/// </summary>
	public const string JSON_KEY_RECOMMEND_UNIT_SKILL_TURN 					= "skill_turn";		//スキル発動猶予ターン
	public const string JSON_KEY_RECOMMEND_UNIT_SKILL_NAME 					= "skill_name";		//スキル名
	public const string JSON_KEY_RECOMMEND_UNIT_SKILL_EXPLA 				= "skill_expla";	//スキル説明文
	
	/// <summary>
	/// PHPAPI GachaExecutionJSON KEY
	/// </summary>
	public const string JSON_KEY_GACHAEXE_UNIT_LIST						= "unit_list"; 			//ガチャ結果ユニットリスト
	/// <summary>
	/// Each unit in a gacha draw reads its name from "name", in the list under "unit_list". That is
	/// the same key as JSON_KEY_UNIT_LIST.
	/// </summary>
	public const string JSON_KEY_GACHAEXE_NAME							= "name"; 				//ユニット名
	/// <summary>
	/// The gacha draw mid uses "mid", the same literal as the user info, user detail and friend mid
	/// keys.
	/// </summary>
	public const string JSON_KEY_GACHAEXE_MID							= "mid"; 				//他人が引いた時のＭＩＤ
	
	/// <summary>
	/// PHPAPI Result
	/// </summary>
	public const string JSON_KEY_MAINGAME_RESULT_GET_UNIT_LIST					= ""; 				//获得unit列表
}
