/*
 * Gathers the game's shared settings in one static class: Japanese UI labels and messages,
 * resource and API URLs, numeric limits and timings, and enums whose numbers serve as cache and
 * PlayerPrefs keys. Several enums come with dictionaries that map each member to a display label,
 * icon name or message. AMOUNT_CVPOINT_ID maps amounts to CVPOINT_ID numbers. Members declared
 * const are fixed at compile time. The static fields, including the API URLs and keys, are set by
 * static initializers in textual order and can be reassigned at run time; CryptAES copies API_KEY
 * as its default key.
 */
using System;
using System.Collections.Generic;

public static class Defs
{
	/// <summary>
	/// Being const, this value is compiled into every reader, so switching it needs a rebuild of
	/// all code that reads it.
	/// </summary>
	public const bool debugTutorialSkip = false;
	
	//アプリバージョン
	public const string APP_VER_CODE = "a1.0.4";
	
	//コンスト文字列定義
	public const string CONST_VERSION_NAME = "Version";
	public const string CONST_HOME_NAME    = "ホーム";
	public const string CONST_QUEST_NAME   = "クエスト";
	public const string CONST_CHARA_NAME   = "モンスター";
	public const string CONST_SHOP_NAME    = "ショップ";
	public const string CONST_GACHA_NAME   = "ガチャ";
	public const string CONST_FRIEND_NAME  = "フレンド";
	public const string CONST_OTHER_NAME   = "その他";
	public const string CONST_DECK_NAME = "チーム";
	public const string CONST_LEADER_NAME = "リーダー";
	public const string CONST_SUB_NAME = "サブ";	
	public const string CONST_OTHER_PLAYER_NAME = "冒険者";
	public const string CONST_COMP_NAME = "強化";
	public const string CONST_EVO1_NAME = "進化";
	public const string CONST_WALLET_ITEM = "星水晶";
	public const string CONST_STAMINA_NAME = "スタミナ";
	public const string CONST_BATTLE_NAME = "バトル";
	public const string CONST_LSKILL_NAME = "リーダースキル";
	public const string CONST_FSKILL_NAME = "フレンドリースキル";
	public const string CONST_SKILL_NAME = "スキル";
	public const string CONST_PLAYER_LV_NAME = "ランク";
	public const string CONST_FRIEND_PT_NAME = "フレンドpt";
	public const string CONST_GOLD_NAME = "ゴールド";
	public const string CONST_LV_NAME = "レベル";
	public const string CONST_SKILL_LV_NAME = "スキルレベル";
	public const string CONST_LV_PARAM_NAME = "LV";
	public const string CONST_RECOVER_NAME = "回復力";
	public const string CONST_ATK_NAME = "攻撃力";
	public const string CONST_COST_NAME = "コスト";
	public const string CONST_HP_NAME = "HP";
	public const string CONST_ELEMENT_NAME = "属性";
	public const string CONST_PRESENT_NAME = "プレゼント";
	public const string CONST_UNIT_NAME = "ユニット";
	
	//オフライン用
	public const string SQLITE_PATH = "/";
	/// <summary>
	/// The three paths below are built from RESOURCE_DOMAIN at compile time, so changing the domain
	/// moves all of them. Each ends with '/', so a file name can be appended directly.
	/// </summary>
	public const string RESOURCE_DOMAIN = "https://res.game.example";
	public const string RESOURCE_HTTP_PATH = RESOURCE_DOMAIN + "/resources/";
	public const string HTTP_UNIT_IMG_PATH = RESOURCE_DOMAIN + "/resources/Unit/";
	public const string HTTP_BUNDLE_PATH = RESOURCE_DOMAIN + "/resources/asset_bundles/";

	//URL 
	public const string OFFICIAL_PAGE_URL = "https://game.example";
	
	//課金
	public const string GooglePlayLisenceKeyEncode = "YOUR_GOOGLE_PLAY_LICENSE_KEY_ENCODED";

	//デッキ数定義
	public const int DECK_MIN = 1;
	public const int DECK_MAX = 6;
	public const int DECK_CHARA_MIN = 1;
	public const int DECK_CHARA_MAX = 5;
	
	/// <summary>
	/// Also used as the first key of AMOUNT_CVPOINT_ID, so changing it changes that lookup too.
	/// </summary>
	public const int PRESENT_MAX = 100;
	
	//フレンド
	public const int FRIEND_PT_MAX = 10000;
	public const int FRIEND_SUPPPORTER_SHOW_MAX = 27;
	public const int SUPPPORTER_LIST_SHOW_MAX = 30;
	public const int GET_FRIEND_PT_OTHER = 5;		//クエスト選択　他人が獲得出来るポイント
	public const int GET_FRIEND_PT_FRIEND = 10;	//クエスト選択　フレンドが獲得出来るポイント
	
	//招待文章
	public const string INVITE_MESSAGE_TEMPLATE = "【パズルRPGマジカルフリック】\n招待IDを入力すれば、ゲームスタート時にボーナスを受け取れるよ！\n"
				+ "招待ID:{0}\n"
				+ "■マジカルフリック公式サイト\nhttps://game.example";
	public const string INVITE_MESSAGE_MAIL_SUBJECT = "【パズルRPG"
													+ "マジカルフリック】";
	/// <summary>
	/// Both URLs end where a query value begins, so the message text is appended directly and needs
	/// URL-encoding first.
	/// </summary>
	public const string TWITTER_URL = "https://twitter.com/intent/tweet?&text=";
	public const string LINE_URL = "http://line.me/R/msg/text/?";
	
	//assetbunleのバージョン管理
	public const string DB_ASSET_BUNDLE = "assetbundle_version.db";
	public const string TBL_ASSET_BUNDLE = "assetbundle_version";
	public const string BUNDLE_IPHONE = ".unity3d_ios";
	public const string BUNDLE_ANDROID = ".unity3d_android";
	public const string BUNDLE_WEB = ".unity3d_web";
	
	//clear_data status_type
	public const int NEW          = 0;
	public const int NORMAL       = 1;
	public const int CLEAR        = 2;
	public const int SP_CLEAR     = 3;
	
	//年齢確認
	//本人
	public const int AGE_TYPE_16 = 2;
	//保護者
	public const int AGE_TYPE_19 = 1;
	//大人
	public const int AGE_TYPE_20 = 0;
	
	//ユニットボックス
	public const int UNITBOX_NEED_WALLET      = 1;     //拡張に必要な星水晶
	/// <summary>
	/// UnitBoxExtendMessage embeds this value in its success text, so changing it changes that
	/// message.
	/// </summary>
	public const int UNITBOX_EXTENSION        = 5;     //1回あたりの拡張数

	//クエスト選択サムネイル
	public const long DISPLAY_QUEST_TIMEOUT_INTERVAL    = 60L * 60 * 24 * 30;   //NEW表示が消失する時間 (sec)
	public const float THUMBNAIL_ICON_LONG_PRESS_INTERVAL = 1f;                 //アイコン長押し準備時間
	/// <summary>
	/// The cast applies only to the first 60, but that is enough to make the whole product long:
	/// 86,400 seconds, one day.
	/// </summary>
	public const long DISPLAY_THUMBNAIL_NEW_ICON_INTERVAL = (long) 60 * 60 * 24; //New表示時間
	
	//ユニットリストの各数値
	public const float UNIT_LIST_WIDTH = 500f;
	public const float UNIT_LIST_INTERVAL = 115f;
	
	//チュートリアル種類
	public const int TUTORIAL_MAINGAME_START = 0;
	public const int TUTORIAL_MAINGAME_BASIC = 1;
	public const int TUTORIAL_MAINGAME_DAMAGE = 2;
	public const int TUTORIAL_MAINGAME_ALL_DAMAGE = 3;
	public const int TUTORIAL_MAINGAME_SKILL = 4;

	//キャッシュ有効期限
	public enum CACHE_EXP_KEY
	{
		API,
	};
	/// <summary>
	/// 60*60*50 is 180,000, which is fifty hours if counted in seconds; the three below are 180
	/// each, three minutes in that unit.
	/// </summary>
	public const int CACHE_EXPIRE_TIME_API_USER_INFO = 60 * 60 * 50;
	public const int CACHE_EXPIRE_TIME_API_QUEST = 60 * 3;
	public const int CACHE_EXPIRE_TIME_API_USER_TEAM = 60 * 3;
	public const int CACHE_EXPIRE_TIME_API_FRIEND_LIST = 60 * 3;
	
	public const string PLAYER_PREFS_KEY_AUTH_CODE = "AUTH_CODE";
	public const string PLAYER_PREFS_KEY_AUTH_KEY = "AUTH_KEY";
	
	public const int STAMINA_HEALING_INTERVAL = 300;
	
	//キャッシュKEY定義	
	public enum CACHE_KEY
	{
		//MENU
		MENU_MAIN = 0,
		
		//SELECT
		SELECT_QUEST = 100,
		SELECT_STAGE = 200,
		SELECT_QUEST_DATA = 300,
		SELECT_TEAM_DATA = 301,
		SELECT_STAGE_DATA = 302,
		SELECT_SUPPORTER_DATA = 303,
		
		//CONFIRM
		SELECT_CONFIRM_FRIEND_DATA = 600,
		
		//UNIT POWERUP/POWERUPSHOW
		UNIT_SCROLL_POS = 700,
		UNIT_THUMBNAIL_ATLAS = 750,
		
		//UNIT POWERUP
		UNIT_SELECTED_LIST = 800,
		UNIT_POWERUP_BASE = 820,
		UNIT_POWERUP_RESULT = 821,
		UNIT_POWERUP_SHOW_BASE = 822,
		UNIT_POWERUP_LEVELUP_PARAM = 823,
		
		//UNIT TEAM
		UNIT_TEAM_LIST = 850,
		UNIT_TEAM_INFO = 851,
		UNIT_TEAM_REMAIN_COST = 860,
		
		//GAME
		MAINGAME_DATA = 900,
		MAINGAME_DATA_RESULT = 901,
		MAINGAME_DATA_RESULT_OPENED_POS = 902,
		MAINGAME_DATA_RESULT_KEY = 903,
		
		//GACHA
		GACHA_ACTIVE = 1000,
		GACHA_RESULT_OPENED_POS = 1001,
		GACHA_RESULT = 1002,
		GACHA_RESULT_UNIT = 1003,
		GACHA_RESULT_UNIT_LIST = 1004,
		
		//BOOT
		BOOT_LOGIN_BONUS = 1100,
		BOOT_INFORMATION = 1101,
		BOOT_INFORMATION_KEEP = 1102,
		BOOT_SUPPORTER = 1105,
		BOOT_TELOP = 1106,
		BOOT_UNIT_IMG_VERSION = 1107,
		BOOT_IS_DISPLAYED_INVITE = 1108,
		
		//CAMPAIGN
		CAMPAIGN_INFO = 1150,
		CAMPAIGN_BANNER_INFO = 1151,
		
		//CSL Data
		CSV_HELP = 1200,
		/// <summary>
		/// Members without a value count on from the one before, so CSV_FAQ, CSV_COPYRIGHT and
		/// CSV_SETTLEMENT are 1201, 1202 and 1203. CSV_KEY relies on these numbers.
		/// </summary>
		CSV_FAQ,
		CSV_COPYRIGHT,
		CSV_SETTLEMENT,
		
		//TUTORIAL
		TUTORIAL_ANIM = 1302,
		
		//RETRY
		RETRY_API = 1400,
	}
	
	//CSV KEY
	public enum CSV_KEY
	{
		/// <summary>
		/// CSV_KEY starts from CACHE_KEY.CSV_HELP (1200) and counts on. Its four members therefore
		/// equal the four CSV members of CACHE_KEY only while both enums list them in the same
		/// order; inserting a member in one but not the other breaks the match.
		/// </summary>
		CSV_HELP  = (int)CACHE_KEY.CSV_HELP,
		CSV_FAQ,
		CSV_COPYRIGHT,
		CSV_SETTLEMENT,
	}
	
	
	//アップデートの種類
	public enum PowerUptype
	{
		NONE = 0,
		SUCCESS,
		L_SUCCESS,
		SP_SUCCESS,
	}

	//タイトルからのPlayerPrefsのキー
	public enum PLAYER_PREFS_KEY
	{
		/// <summary>
		/// Values count on from each explicit start: ASSET_BUNDLE_* run 100 to 103, CONF_SYS_BGM
		/// through CONF_GAME_SHOW_ALLATK run 200 to 205, MAINGAME_* run 300 to 313, SORT_TYPE_* run
		/// 400 to 410, and BOOT_VER is 500. Adding a member inside a run shifts every later number
		/// in that run, so a number already used as a key would then name a different member.
		/// </summary>
		ASSET_BUNDLE_LIST = 100,
		ASSET_BUNDLE_GAME,
		ASSET_BUNDLE_UI_THUMBNAIL,
		ASSET_BUNDLE_HASH,
		
		CONF_SYS_BGM = 200,
		CONF_SYS_SE,
		CONF_SYS_PUSH,
		
		CONF_GAME_SHOW_ELEM,
		CONF_GAME_SHOW_SKILL,
		CONF_GAME_SHOW_ALLATK,
		
		MAINGAME_CONF = 300,
		MAINGAME_ENEMY,
		MAINGAME_PLAYER,
		MAINGAME_QUEST_KEY,
		MAINGAME_TEMP_SAVE,
		MAINGAME_SKILL_CONDITION_START,
		MAINGAME_SKILL_CONDITION_ATTACK,
		MAINGAME_SKILL_CONDITION_DEFENSE,
		MAINGAME_SKILL_CONDITION_RECOVER,
		MAINGAME_ITEM_DROP_NUM,
		MAINGAME_MONEY_NUM,
		MAINGAME_DATA_BKIMG_URL_FRONT,
		MAINGAME_DATA_BKIMG_URL_BACK,
		/// <summary>
		/// This member is 313, a different number from CACHE_KEY.MAINGAME_DATA_RESULT_KEY (903),
		/// despite the shared name.
		/// </summary>
		MAINGAME_DATA_RESULT_KEY,

		//SortType
		SORT_TYPE_BOOK = 400,
		SORT_TYPE_UNIT_BOX,
		SORT_TYPE_UNIT_SELL,
		SORT_TYPE_UNIT_POWERUP_BASE,
		SORT_TYPE_UNIT_POWERUP_MATERIAL,
		SORT_TYPE_UNIT_EVOLV_BASE,
		SORT_TYPE_TEAM_BUILD,
		SORT_TYPE_SUPPORTER,
		SORT_TYPE_FRIEND_LIST,
		SORT_TYPE_FRIEND_REGIST_LIST,
		SORT_TYPE_FRIEND_CONFIRM,
		
		
		//WEBVIEW
		BOOT_VER = 500,
	}

	//タイトルからのPlayerPrefsのチュートリアル用キー
	public enum TUTO_PLAYER_PREFS_KEY
	{
		RESUME_SCENE = 0,
		TUTO_LEADER_ID,
		TUTORIAL_MAINGAME_ID,
	}

	/// <summary>
	/// Unlike the constants above, these are plain static fields set in textual order when Defs is
	/// initialized. Each URL is built from API_DOMAIN at that moment, so API_DOMAIN must stay
	/// declared first; below them it would still be null, and the URLs would hold only the bare
	/// query. Reassigning API_DOMAIN later does not rebuild the URLs.
	/// </summary>
	public static string API_DOMAIN = "https://api.game.example";
	public static string API_ACCESS_CHECK = API_DOMAIN + "?jb=api-create_access_check";
	public static string API_USER_CREATE = API_DOMAIN + "?jb=api-create_user";
	public static string API_GET_USER_INFO = API_DOMAIN + "?jb=user-userinfo";
	/// <summary>
	/// CryptAES copies this value into its default key when that class is first initialized, so
	/// later changes here do not reach it; setPublicKey does. Its ASCII bytes must number 16, 24 or
	/// 32 for the AES routines there.
	/// </summary>
	public static string API_KEY = "YOUR_API_KEY_16B";
	public static string KEY_STORE_KEY = "YOUR_KEYSTORE_16";
	public static string API_STORE_KEY = "YOUR_APISTORE_16";
	public static string PLAYER_PREFS_AES_KEY = "YOUR_PLAYER_PREFS_AES_KEY_32BYTE";
	public static string PLAYER_PREFS_AES_SIV = "YOUR_PLAYER_PREFS_AES_IV_32BYTES";
	public static string API_VERSION_CODE = API_DOMAIN + "?jb=api-get_app_ver_code";
	public static string API_MAINTENACE_INFO = API_DOMAIN + "?jb=api-get_maintenance_info";
	public static string API_U_DUNGEONS = API_DOMAIN + "?jb=api-get_u_dungeons";
	
	//wwwのタイムアウトを設定
	public const float WWW_TIMEOUT_SEC = 30.0f;

	//オンライン接続のエラーメッセージ
	public const string COMMUNICATION_ERROR_STRING = "通信エラー";
	public const string COMMUNICATION_ERROR_RETRY_STRING = "通信に失敗しました。\n電波の良い所で再度お試しください。";
	public const string COMMUNICATION_ERROR_FATAL_STRING = "通信に失敗しました。\nタイトル画面に戻ります。";
	
	public const string RETRY_BUTTON_STRING = "リトライ";
	public const string RETRY_CANCEL_BUTTON_STRING = "タイトル";

	public const string VERSIONUP_TITLE = "バージョンアップデータがあります";
	public const string VERSIONUP_STRING = "アプリを閉じ新しいバージョンの\nデータをダウンロードします。";
	
	public const string DATE_CHANGE_STRING      = "";
	public const string DATE_CHANGE_BACK_STRING = "日付が変わりました\nタイトル画面に戻ります";
	
	//ディープリンクで遷移する際に、端末のスキーマにマージする文字列
	public const string CUSTOM_URL = "mgf";
	
	/// <summary>
	/// Implicit values run from None = 0 to Dark = 5. ElementIconName has an entry for every
	/// member, with None mapped to an empty name.
	/// </summary>
	public enum Element
	{
		None,       //属性なし
		Flame,       //炎
		Water,       //水
		Tree,        //木 
		Light,       //光 
		Dark,        //闇  
	}
	
	/// <summary>
	/// Has one entry for each of the 11 SortType members, several reusing the CONST_*_NAME labels
	/// so both places show the same text. A SortType member added without an entry makes the
	/// indexer throw KeyNotFoundException.
	/// </summary>
	public static Dictionary<SortType, string> SortTypeName = new Dictionary<SortType, string>
	{
		{SortType.Rarity,     "レア"},
		{SortType.Element,    CONST_ELEMENT_NAME},
		{SortType.Type,       "タイプ"},
		{SortType.Cost,       CONST_COST_NAME},
		{SortType.Attack,     CONST_ATK_NAME},
		{SortType.HP,         CONST_HP_NAME},
		{SortType.Heal,       CONST_RECOVER_NAME},
		{SortType.Level,      CONST_LV_NAME},
		{SortType.Id,         "図鑑No."},
		{SortType.Latest,     "入手順"},
		{SortType.Price,      "売値"},
	};
	
	public static Dictionary<Element, string> ElementIconName = new Dictionary<Element, string>
	{
		{Element.None,         string.Empty},
		{Element.Flame,        "icon_flame"},
		{Element.Water,        "icon_water"},
		{Element.Tree,         "icon_tree"},
		{Element.Light,        "icon_light"},
		{Element.Dark,         "icon_dark"},
	};
	
	public enum UnitType
	{
		None,       //なし
		Hero,       //英雄
		Dragon,     //竜
		MagicBeing, //魔導物
		God,        //神
		Spirit,     //精霊
		Beast,      //獣
		Strengthen, //強化
		Evolution,  //進化
	}
	
	/// <summary>
	/// Covers all nine UnitType members; None maps to an empty name, as Element.None does.
	/// </summary>
	public static Dictionary<UnitType, string> UnitTypeIconName = new Dictionary<UnitType, string>
	{
		{UnitType.None,         string.Empty},
		{UnitType.Hero,         "type_hero"},
		{UnitType.Dragon,       "type_dragon"},
		{UnitType.MagicBeing,   "type_magic_being"},
		{UnitType.God,          "type_god"},
		{UnitType.Spirit,       "type_spirit"},
		{UnitType.Beast,        "type_beast"},
		{UnitType.Strengthen,   "type_strengthen"},
		{UnitType.Evolution,    "type_evolution"},
	};
	
	public enum SortType
	{
		Rarity,
		Element,
		Type,
		Cost,
		Attack,
		HP,
		Heal,
		Level,
		Id,
		Latest,
		Price,
	}
	
	//ユニットBOX拡張
	public enum UnitBoxExtendStatus
	{
		None,
		Success,
		Failure,
		FailureLimitBox,
		FailureNotEnoughWallet,
	}

	/// <summary>
	/// The Success text is built once, when Defs is initialized, from UNITBOX_EXTENSION, so with
	/// the current value it reports an extension of 5. Every UnitBoxExtendStatus member has an
	/// entry.
	/// </summary>
	public static Dictionary<UnitBoxExtendStatus, string> UnitBoxExtendMessage = new Dictionary<UnitBoxExtendStatus, string>
	{
		{UnitBoxExtendStatus.None,                      string.Empty},
		{UnitBoxExtendStatus.Success,                   "ユニットBOXを" + UNITBOX_EXTENSION + "個拡張しました。"},
		{UnitBoxExtendStatus.Failure,                   "BOXの拡張に失敗しました。\nもう一度実行してください。"},
		{UnitBoxExtendStatus.FailureLimitBox,           "これ以上拡張することができません。"},
		{UnitBoxExtendStatus.FailureNotEnoughWallet,    "星水晶が足りません。"},
	};
	
	//PresentBoxの受け取り種類
	public enum PresentReceiveType
	{
		ALL_GET,
		ALL_DEL,
		SINGLE,
	}
	public enum PresentSendType
	{
		C,	//CurrencyCode
		I,	//Item
		P,	//Player
		G,	//Gacha
	}
	
	//リストの読み込みタイプ
	public enum LOADING_INDICATOR_TYPE
	{
		STANDARD,
		JERRY,
		BALLS,
		JERRY_WITH_TIPS,
	}
		
	//ユニットbookタイプ
	public enum BookStatus
	{
		/// <summary>
		/// KNOWN_BUT_NOT_OWNED and KNOWN take 0 and 1, while UNKNOWN is set to 9, so the values are
		/// not consecutive.
		/// </summary>
		KNOWN_BUT_NOT_OWNED,    //登録されたが所持はしていない
		KNOWN,                  //図鑑情報を知っているユニット
		UNKNOWN = 9,            //知らないユニット
	}
	
	
	// QUEST_TYPE
	public enum QUEST_TYPE
	{
		NORMAL,
		SP,
	}
	
	//課金
	//ストレージのkey
	public enum CVPOINT_ID
	{
		/// <summary>
		/// Explicit values run consecutively from 1162 to 1169.
		/// </summary>
		DAU = 1162,
		WALLET1 = 1163,
		WALLET6 = 1164,
		WALLET12 = 1165,
		WALLET30 = 1166,
		WALLET60 = 1167,
		WALLET80 = 1168,
		WALLET175 = 1169,
	};
	
	/// <summary>
	/// Keys are amounts of the currency named by CONST_WALLET_ITEM, mapped to CVPOINT_ID numbers:
	/// 100 (via PRESENT_MAX) maps to WALLET1's 1163, up to 9800 for WALLET175's 1169. DAU has no
	/// entry. The initializer calls Add for each pair, so if PRESENT_MAX became 500 the duplicate
	/// key would throw while Defs initializes, failing the first access to its static fields.
	/// </summary>
	public static readonly Dictionary<int, int> AMOUNT_CVPOINT_ID = new Dictionary<int, int>
	{
		//星水晶
		{Defs.PRESENT_MAX,             (int)CVPOINT_ID.WALLET1},
		{500,             (int)CVPOINT_ID.WALLET6},
		{900,             (int)CVPOINT_ID.WALLET12},
		{2100,             (int)CVPOINT_ID.WALLET30},
		{3900,             (int)CVPOINT_ID.WALLET60},
		{4900,             (int)CVPOINT_ID.WALLET80},
		{9800,             (int)CVPOINT_ID.WALLET175},
	};
}
