/*
 * Holds the API server base address and the route names of the game's server calls, each written
 * as a group, a hyphen, and an action.
 */
using UnityEngine;

namespace Api
{
	public class Url
	{
		/// <summary>
		/// Built once, when the type initializes, from Defs.API_DOMAIN. It ends in the "jb" query
		/// parameter, which suits a route name appended directly after it.
		/// </summary>
		public static string SERVER = Defs.API_DOMAIN + "/index.php?jb=";
		/// <summary>
		/// The first three entries are const, so they are compiled into callers. The rest are
		/// static fields that can be reassigned at runtime.
		/// </summary>
		public const string GET_ITEM_PRODUCT = "api-get_product_list"; // アイテム商品情報
		public const string SHOP_PAYMENT_CHARGE = "api-payment_charge"; // ショップ課金
		/// <summary>
		/// Has the same route value as GET_ITEM_PRODUCT, so both names call one endpoint.
		/// </summary>
		public const string PURCHASE_CHECK = "api-get_product_list"; // AppStore保留check
		
		public static string GET_USER_INFO 		= "user-get_user_info";		// ユーザー情報
		public static string GET_USER_DETAIL	= "user-get_user_detail";	// ユーザー詳細情報
		public static string GET_QUEST_LIST 	= "quest-get_quest_list";	// クエスト情報.
		public static string GET_QUEST_GAME_DATA = "quest-get_game_data";	// クエスト時にカード情報取得
		public static string EXE_QUEST_GAME_RESULT = "quest-exe_game_result"; // クエスト結果
		public static string EXE_QUEST_GAME_CONTINUE = "quest-exe_game_continue"; // クエストコンティニュー
		public static string GET_USER_SUPPORTER_LIST = "user-get_supporter_list"; // サポーター一覧情報取得
		public static string GET_USER_SUPPORTER = "user-get_supporter_detail"; // サポーター詳細情報
		public static string GET_USER_TEAM_LIST = "unit-get_team_list";	// ユーザーチーム一覧情報
		public static string GET_USER_TEAM_DETAIL_LIST = "unit-get_team_detail_list"; // チーム詳細情報
		public static string GET_USER_TEAM 		= "unit-get_team_detail";	// 指定チーム情報
		public static string GET_USER_FRIEND_LIST = "user-get_friend_list";	// ユーザーフレンド情報
		public static string GET_USER_UNIT_LIST = "unit-get_unit_list";		// ユーザーカード一覧
		public static string GET_USER_UNIT 		= "unit-get_unit_detail";	// ユーザーカード情報
		public static string GET_UNIT_BOOK_LIST = "unit-get_book_list";		// カード図鑑情報取得
		public static string GET_UNIT_EVOLVE_LIST = "unit-get_evo_list";		// カード進化素材一覧
		public static string EXE_UNIT_SELL 		= "unit-exe_sale";			// カード売却処理
		public static string EXE_UNIT_COMP 		= "unit-exe_comp";			// カード合成
		public static string EXE_UNIT_EVO 		= "unit-exe_evo";			// カード進化
		/// <summary>
		/// A debug route that adds a card to the user's collection.
		/// </summary>
		public static string ADD_UNIT_DEBUG 	= "unit-add_unit_debug";	// カード追加
		public static string EXE_UNIT_LOCK 		= "unit-exe_unit_lock";		// カードロック処理
		public static string EXE_PUBLISH_DEVICE_CODE 	= "user-issue_takeover_id";	// 引き継ぎID発行
		public static string SET_UNIT_NEW_FLAG 	= "unit-set_new_flg";		// カードnew処理
		public static string GET_UNIT_LV_UP_TABLE = "unit-get_level_up_master";// カードレベルアップテーブル
		/// <summary>
		/// Unlike the other routes, this one carries an extra query parameter: the deck maximum is
		/// fixed in when the type initializes. For example, a DECK_MAX of 5 gives
		/// "unit-set_team&amp;max=5".
		/// </summary>
		public static string SET_UNIT_TEAM_LIST = "unit-set_team" + "&max=" + Defs.DECK_MAX; // チーム設定処理
		
		public static string APPLY_USER_FRIEND 	= "user-apply_user_friend";// 申請処理
		public static string DEL_USER_FRIEND 	= "user-del_user_friend";	// 削除処理
		public static string REG_USER_FRIEND 	= "user-reg_user_friend";	// 承認処理
		public static string FAV_USER_FRIEND 	= "user-fav_user_friend";	// お気に入り登録処理
		/// <summary>
		/// Per its own note, the display-name route is only used by the handicap feature.
		/// </summary>
		public static string SET_USER_NAME		= "user-set_user_name";		// ユーザー表示名の登録(ハンデ機能しか使わない)
		public static string SET_PUSH_STATUS	= "user-set_push_status";	// プッシュ受け取りステータスを変更する
		public static string GET_PRESENT_LIST	= "user-get_present_list"; 	// プレゼント一覧列取得
		public static string SEND_PRESENT		= "user-send_present"; 		// プレゼント送信
		public static string SET_BEFORE_GAME_DATA = "unit-set_before_game_data"; // クエスト開始時のデータを送る
		public static string EXE_SEND_SERIAL_PRESENT 	= "campaign-send_serial_present"; // シリアルプレゼント送信


		public static string GET_CAMPAIGN_INFO	= "campaign-get_campaign_info";	// キャンペーン情報
		public static string EXE_INVITE_PRESENT = "invite-invite_present"; // 招待ユーザー報酬受け取り

		/// <summary>
		/// Takes over a target user for management.
		/// </summary>
		public static string ASSUME_USER = "api-assume_user"; // ターゲットのユーザーを管理する.
		public static string OPEN_CONTACT = "contact-top";	// お問い合わせトップ
		public static string CHK_DATE_CHANGE = "common-chk_date_change";	// 日付変更チェック
		public static string TUTORIAL_SET_INIT_DATA = "tutorial-set_init_data"; // チュートリアルデフォルト値セット
		public static string TUTORIAL_SET_INIT_CARD_DECK = "tutorial-set_init_card_deck"; // チュートリアルデフォルトデッキセット
		public static string TUTORIAL_GET_GAME_DATA = "tutorial-get_game_data";	// チュートリアルゲーム初期化
		public static string TUTORIAL_EXE_GAME_RESULT = "tutorial-exe_game_result"; // チュートリアルゲーム処理
		public static string TUTORIAL_GET_SUPPORTER_LIST = "tutorial-get_supporter_list"; // チュートリアルサポーターリスト
		public static string TUTORIAL_GET_GACHA_INFO = "tutorial-get_gacha_open_list"; // チュートリアルガチャリスト情報
		public static string TUTORIAL_EXE_GACHA = "tutorial-exe_gacha"; // チュートリアルガチャ演出
		/// <summary>
		/// Boot info and the string table come from the common group, which also provides the
		/// date-change and maintenance checks.
		/// </summary>
		public static string GET_BOOT_INFO		= "common-get_boot_info"; // 起動情報
		public static string GET_STRING			= "common-get_string"; // 文字列テーブル
		/// <summary>
		/// The only route here with no description.
		/// </summary>
		public static string GET_MAINTENANCE_STATUS = "common-get_maintenance_status";
		public static string GET_GACHA_INFO			= "gacha-get_gacha_open_list"; // ガチャ情報
		public static string EXE_GACHA				= "gacha-exe_gacha"; // ガチャ演出

		/// <summary>
		/// Both shop routes are separate from the payment route above. They recover stamina and
		/// raise the card ownership limit.
		/// </summary>
		public static string RECOVERY_ACTION_PT		= "shop-recovery_action_pt"; // スタミナ回復
		public static string UNIT_LIMIT_UP			= "shop-card_limit_up"; // 所持数アップ

	}
}
