using UnityEngine;
using System.Collections.Generic;

namespace Maingame
{
	/// <summary>
	/// Shared tuning values for the battle screen; the rate tables below are looked up by the
	/// matching BASE and MAX index constants.
	/// </summary>
	public static class GameCommonConf
	{
		//定数定義
		/// <summary>
		/// 属性パネル1属性 火
		/// </summary>
		public const int ELEMENT_RED = 1;

		/// <summary>
		/// 属性パネル2属性 水
		/// </summary>
		public const int ELEMENT_BLUE = 2;

		/// <summary>
		/// 属性パネル3属性 木
		/// </summary>
		public const int ELEMENT_GREEN = 3;

		/// <summary>
		/// 属性パネル4属性 光
		/// </summary>
		public const int ELEMENT_YELLOW = 4;

		/// <summary>
		/// 属性パネル5属性 闇
		/// </summary>
		public const int ELEMENT_PURPLE = 5;

		/// <summary>
		/// 属性パネル6属性 回復(ピンク)
		/// </summary>
		public const int RECOVERY = 6;

		/// <summary>
		/// 属性パネル7属性 妨害(白)
		/// </summary>
		public const int ELEMENT_HINDER = 7;

		/// <summary>
		/// 属性パネル6回復 回復(ピンク)
		/// </summary>
		public const int RECOVERY_NUM = 6;

		/// <summary>
		/// 各種画像のアセットバンドルパス
		/// </summary>
        public const string RESOURCES_PATH = "Scene/MainGame/";

        /// <summary>
        /// 各種背景エフェクトのアセットバンドルパス
        /// （Resources/Scene/MainGame/Effect）
        /// </summary>
        public const string RESOURCES_EFFECT_PATH = "Scene/MainGame/Effect/";

		/// <summary>
		/// 各種画像Z座標（遠方背景(ベース)）
		/// </summary>
		public const int POS_Z_BACK_BASE = 12;

		/// <summary>
		/// 各種画像Z座標（遠方背景・移動）
		/// </summary>
		public const int POS_Z_BACK_MOVE = 11;

		/// <summary>
		/// 各種画像Z座標（背景）
		/// </summary>
		public const int POS_Z_BACKGROUND = 10;

		/// <summary>
		/// 各種画像Z座標（後ろパネル）
		/// </summary>
		public const int POS_Z_REAR_PANEL = 9;

		/// <summary>
		/// 各種画像Z座標（パネル）
		/// </summary>
		public const int POS_Z_PANEL = 8;

		/// <summary>
		/// 各種画像Z座標（前パネル）
		/// </summary>
		public const int POS_Z_FRONT_PANEL = 7;

		/// <summary>
		/// 各種画像Z座標（左右フレーム）
		/// </summary>
		public const int POS_Z_OUTER_FRAME = 6;


		/// <summary>
		/// 各種画像Z座標（敵情報表示）
		/// </summary>
		public const float POS_Z_BATTLE_ENEMY = 5f;

		/// <summary>
		/// 各種画像Z座標（エフェクト情報表示）
		/// </summary>
		public const float POS_Z_BATTLE_EFFECT = 4f;

		/// <summary>
		/// 各種画像Z座標（キャラ情報表示）
		/// </summary>
		public const float POS_Z_BATTLE_PLAYER = 2f;

		/// <summary>
		/// キャラ位置番号（左端：0）
		/// </summary>
		public const int CHARA_POSITION_0 = 0;

		/// <summary>
		/// キャラ位置番号（左から２番目：1）
		/// </summary>
		public const int CHARA_POSITION_1 = 1;

		/// <summary>
		/// キャラ位置番号（左から３番目：2）
		/// </summary>
		public const int CHARA_POSITION_2 = 2;

		/// <summary>
		/// キャラ位置番号（左から4番目：3）
		/// </summary>
		public const int CHARA_POSITION_3 = 3;

		/// <summary>
		/// キャラ位置番号（左から5番目：4）
		/// </summary>
		public const int CHARA_POSITION_4 = 4;

		/// <summary>
		/// キャラ位置番号（右端：5）
		/// </summary>
		public const int CHARA_POSITION_5 = 5;

		//ロックオン
		/// <summary>
		/// ロックオンマーク表示用 Y座標
		/// </summary>
		public const float LOCK_ON_DISP_POS_Y = 3.2f;

		/// <summary>
		/// ロックオンマーク表示用 Z座標
		/// </summary>
		public const float LOCK_ON_DISP_POS_Z = 4f;


		//ゲーム画面調整値
		/// <summary>
		/// 画面の横幅
		/// </summary>
		public const float CAMERA_VIEW_WIDTH = 640f;

		/// <summary>
		/// 画面の高さ
		/// </summary>
		public const float CAMERA_VIEW_HEIGHT = 960f;

		/// <summary>
		/// 100pixel:1 unit
		/// </summary>
		public const float PIXEL_TO_UNITS = 100f;

		/// <summary>
		/// 最大高さ
		/// </summary>
		public const float MAX_VIEW_HEIGHT = CAMERA_VIEW_HEIGHT / PIXEL_TO_UNITS / 2;

		/// <summary>
		/// 敵位置オフセット
		/// </summary>
		public const float ENEMY_POS_BASE = 2.3f;

		/// <summary>
		/// 敵の高さ限度
		/// </summary>
		public const float ENEMY_HEIGHT_MAX_UNIT = MAX_VIEW_HEIGHT - (ENEMY_POS_BASE);

		/// <summary>
		/// 敵の横幅限度
		/// </summary>
		public const float ENEMY_WIDTH_LIMIT = 0.6f;

		/// <summary>
		/// 敵体力ゲージの横幅限度
		/// </summary>
		public const float ENEMY_HP_GAUGE_LIMIT = ENEMY_WIDTH_LIMIT;

		/// <summary>
		/// レイキャスト距離
		/// </summary>
		public const int RAY_DISTANCE = 20;

		/// <summary>
		/// ゲームタイプ 通常
		/// </summary>
		public const int GAME_TYPE_NORMAL = 0;

		/// <summary>
		/// ゲームタイプ スペシャル
		/// </summary>
		public const int GAME_TYPE_SPECIAL = 1;

		/// <summary>
		/// ゲームタイプ スペシャル曜日
		/// </summary>
		public const int GAME_TYPE_SP_WEEK = 1;

		/// <summary>
		/// ゲームタイプ スペシャルゲリラ
		/// </summary>
		public const int GAME_TYPE_SP_GUERRILLA = 2;

		/// <summary>
		/// ゲームタイプ スペシャル顕現
		/// </summary>
		public const int GAME_TYPE_SP_ADVENT = 3;

		/// <summary>
		/// ゲームアクション WIN
		/// </summary>
		public const int GAME_WIN = 2;

		/// <summary>
		/// ゲームアクション LOSE
		/// </summary>
		public const int GAME_LOSE = 3;

		/// <summary>
		/// ゲームアクション RETIRE
		/// </summary>
		public const int GAME_RETIRE = 4;

		/// <summary>
		/// ゲーム終了待機時間
		/// </summary>
		public const int GAME_RETURN_END = 5;


		/// <summary>
		/// ドロップレート計算用添え字BASE
		/// </summary>
		public const int DROP_RATE_BASE_INDEX = 3;

		/// <summary>
		/// ドロップレート計算用添え字MAX
		/// </summary>
		public const int DROP_RATE_MAX_INDEX  = 12;

		/// <summary>
		/// ドロップレート計算用 添え字12以上の場合の換算レート
		/// </summary>
		public const float DROP_OVER_ADD_RATE = 0.40f;


		/// <summary>
		/// 回復レート計算用添え字BASE
		/// </summary>
		public const int RECOVER_RATE_BASE_INDEX = 3;

		/// <summary>
		/// 回復レート計算用添え字MAX
		/// </summary>
		public const int RECOVER_RATE_MAX_INDEX  = 10;

		/// <summary>
		/// 回復レート計算用 添え字10以上の場合の換算レート
		/// </summary>
		public const float RECOVER_OVER_ADD_RATE = 0.05f;


		/// <summary>
		/// コンボレート計算用添え字BASE
		/// </summary>
		public const int COMBO_RATE_BASE_INDEX = 1;

		/// <summary>
		/// コンボレート計算用添え字MAX
		/// </summary>
		public const int COMBO_RATE_MAX_INDEX  = 10;

		/// <summary>
		/// コンボレート計算用 添え字10以上の場合の換算レート
		/// </summary>
		public const float COMBO_OVER_ADD_RATE = 0.01f;

		/// <summary>
		/// 属性有利レート
		/// </summary>
		public const float ELEMENT_ADVANTAGE_RATE = 2f;

		/// <summary>
		/// 属性不利レート
		/// </summary>
		public const float ELEMENT_DIS_ADVANTAGE_RATE = 0.5f;


		/// <summary>
		/// ダメージタイプ 通常
		/// </summary>
		public const int DAMAGE_TYPE_DEFAULT = 0;

		/// <summary>
		/// ダメージタイプ 弱点
		/// </summary>
		public const int DAMAGE_TYPE_WEAK = 1;

		/// <summary>
		/// ダメージタイプ 軽減
		/// </summary>
		public const int DAMAGE_TYPE_RESIST = 2;


		/// <summary>
		/// エフェクトの表示座標
		/// </summary>
		public const float EFFECT_EMIT_POS_Y = 2.0f;

		/// <summary>
		/// エフェクトの表示座標
		/// </summary>
		public const float EFFECT_EMIT_CENTER_POS_Y = 2.7f;

		/// <summary>
		/// ゲージの開始位置
		/// </summary>
		public const float EFFECT_GAUGE_START_POS = -2.74f;

		/// <summary>
		/// ゲージの終了位置
		/// </summary>
		public const float EFFECT_GAUGE_END_POS = 2.95f;

		/// <summary>
		/// ゲージの最大スケール
		/// </summary>
		public const float EFFECT_BAR_MAX_SCALE = 142.1f;


		/// <summary>
		/// 攻撃の全体数
		/// </summary>
		public const int ALL_ATTACK_POINT_NUM = ((int)CAMERA_VIEW_HEIGHT/96);

		/// <summary>
		/// プレイヤーの攻撃　待機時間
		/// </summary>
		public const float PLAYER_ATTACK_WAIT = 0.125f;

		/// <summary>
		/// 敵側の攻撃　動作時間
		/// </summary>
		public const float ENEMY_ATTACK_ACTION_TIME = 0.25f;

		/// <summary>
		/// 敵側の攻撃　待機時間
		/// </summary>
		public const float ENEMY_ATTACK_WAIT = 0.3f;

		/// <summary>
		/// 敵側のスキルの攻撃　待機時間
		/// </summary>
		public const float ENEMY_SKILL_WAIT = 1f;

		/// <summary>
		/// パネル消去数　回復エフェクト出力第1段階
		/// </summary>
		public const int PANEL_CHARGE_EFFECT_LV1 = 3;
		/// <summary>
		/// パネル消去数　回復エフェクト出力第2段階
		/// </summary>
		public const int PANEL_CHARGE_EFFECT_LV2 = 5;
		/// <summary>
		/// パネル消去数　回復エフェクト出力第3段階
		/// </summary>
		public const int PANEL_CHARGE_EFFECT_LV3 = 10;

		/// <summary>
		/// Values start at 0 and rise by one in declaration order, so inserting a member shifts
		/// every later value.
		/// </summary>
		public enum DROP_ITEM_LIST {
			/// <summary>
			/// 1魂
			/// </summary>
			MONEY = 0,
			/// <summary>
			/// 魔導書（銅）
			/// </summary>
			BOOK_BRONZE,
			/// <summary>
			/// 魔導書（銀）
			/// </summary>
			BOOK_SILVER,
			/// <summary>
			/// 魔導書（金）
			/// </summary>
			BOOK_GOLD
		}

		/// <summary>
		/// Only one condition is defined, so POISON is both the first and the only value.
		/// </summary>
		public enum CONDITION_LIST
		{
			/// <summary>
			/// The value 0 is also the default of the enum, so an unset field reads as POISON.
			/// </summary>
			POISON = 0
		}

		/// <summary>
		/// 条件効果が処理されるタイミング
		/// 　ATTACK_END：攻撃終了時
		/// </summary>
		public enum CONDITION_PROCESS_TIMING
		{
			/// <summary>
			/// As with CONDITION_LIST, 0 is the default value, so an unset field reads as
			/// ATTACK_END.
			/// </summary>
			ATTACK_END = 0
		}

		/// <summary>
		/// データ一時保存キー「nowAreaId」
		/// </summary>
		public const string SAVE_DATA_KEY_AREA_ID = "nowAreaId";

		/// <summary>
		/// データ一時保存キー「totalTurn」
		/// </summary>
		public const string SAVE_DATA_KEY_TOTAL_TURN = "totalTurn";

		/// <summary>
		/// データ一時保存キー「startPuzzlePanel」
		/// </summary>
		public const string SAVE_DATA_KEY_START_PUZZLE = "startPuzzlePanel";

		/// <summary>
		/// データ一時保存キー「PuzzleScore」
		/// </summary>
		public const string SAVE_DATA_KEY_PUZZLE_SCORE = "PuzzleScore";

		/// <summary>
		/// データ一時保存キー「startConditionSkillList」 
		/// </summary>
		public const string SAVE_DATA_SKILL_CONDITION_START = "start";

		/// <summary>
		/// データ一時保存キー「attackConditionSkillList」
		/// </summary>
		public const string SAVE_DATA_SKILL_CONDITION_ATTACK = "attack";

		/// <summary>
		/// データ一時保存キー「defenseConditionSkillList」
		/// </summary>
		public const string SAVE_DATA_SKILL_CONDITION_DEFENSE = "defense";

		/// <summary>
		/// データ一時保存キー「recoverConditionSkillList」
		/// </summary>
		public const string SAVE_DATA_SKILL_CONDITION_RECOVER = "recover";


		//パネル消し発動スキル用
		/// <summary>
		/// クエストスキル敵の場合の属性値
		/// </summary>
		public const int PANEL_SKILL_ALL = 999;

		/// <summary>
		/// 属性定義名
		/// </summary>
		public static readonly Dictionary<int, string> ELEMENT_NAME = new Dictionary<int, string>()
		{
			{ELEMENT_RED, "火"}, {ELEMENT_BLUE, "水"}, {ELEMENT_GREEN, "木"},
			{ELEMENT_YELLOW, "光"}, {ELEMENT_PURPLE, "闇"}
		};

		/// <summary>
		/// 属性定義名
		/// </summary>
		public static readonly Dictionary<int, int> PANEL_COLOR_TO_ELEMENT = new Dictionary<int, int>()
		{
			{1, ELEMENT_RED}, {2, ELEMENT_BLUE}, {3, ELEMENT_GREEN},
			{4, ELEMENT_YELLOW}, {5, ELEMENT_PURPLE}, {6, RECOVERY}
		};

		/// <summary>
		/// 属性定義名（パネルの属性色番号）
		/// </summary>
		public static readonly Dictionary<int, int> ELEMENT_TO_PANEL_COLOR = new Dictionary<int, int>()
		{
			{ELEMENT_RED, 1}, {ELEMENT_BLUE, 2}, {ELEMENT_GREEN, 3},
			{ELEMENT_YELLOW, 4}, {ELEMENT_PURPLE, 5}, {RECOVERY, 6}
		};

		//テキストカラー
		public static Color32 TEXT_COLOR_RED    = new Color32(255, 0, 0, 255);
		/// <summary>
		/// These colours are public static fields, not readonly, so any code may overwrite them for
		/// every later user.
		/// </summary>
		public static Color32 TEXT_COLOR_BLUE   = new Color32(0, 150, 255, 255);
		/// <summary>
		/// Each component runs from 0 to 255, and the fourth is alpha; every colour here is fully
		/// opaque.
		/// </summary>
		public static Color32 TEXT_COLOR_GREEN  = new Color32(0, 255, 0, 255);
		public static Color32 TEXT_COLOR_YELLOW = new Color32(255, 255, 0, 255);
		public static Color32 TEXT_COLOR_PURPLE = new Color32(210, 0, 255, 255);
		public static Color32 TEXT_COLOR_PINK   = new Color32(250, 165, 255, 255);
		public static Color32 TEXT_COLOR_NONE   = new Color32(255, 255, 255, 255);


		/// <summary>
		/// ドロップレート定義(参照キー)
		/// </summary>
		public static readonly Dictionary<int, float> DROP_RATE_LIST = new Dictionary<int, float>()
		{
			{3, 1f}, {4, 1.10f}, {5, 1.20f},
			{6, 2.04f}, {7, 2.14f}, {8, 2.24f},
			{9, 3.09f}, {10, 3.19f}, {11, 3.29f},
			{12, 4.15f},
		};

		/// <summary>
		/// 回復レート定義(参照キー)
		/// </summary>
		public static readonly Dictionary<int, float> RECOVER_RATE_LIST = new Dictionary<int, float>()
		{
			{3, 1f}, {4, 1.05f}, {5, 1.10f}, {6, 1.15f}, {7, 1.20f},
			{8, 1.25f}, {9, 1.30f}, {10, 1.35f}
		};

		/// <summary>
		/// コンボレート定義(参照キー)
		/// </summary>
		public static readonly Dictionary<int, float> COMBO_RATE_LIST = new Dictionary<int, float>()
		{
			{1, 1f}, {2, 1.01f}, {3, 1.02f}, {4, 1.03f}, {5, 1.04f}, {6, 1.05f}, {7, 1.06f}, {8, 1.07f},
			{9, 1.08f}, {10, 1.09f}
		};
	}
}
