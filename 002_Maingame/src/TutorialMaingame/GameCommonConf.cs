/*
 * Shared constants and lookup tables for the main game: element ids, layer depths, screen and
 * enemy layout, game types and results, rate tables keyed by count, wait times and text colors.
 * The static constructor builds the element-name table and two identity maps between panel colors
 * and elements. The rate dictionaries come from field initializers, which C# runs before the
 * static constructor body. The readonly modifier fixes only the dictionary references, not their
 * contents, and the Color32 fields are not readonly at all.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TutorialMaingame
{
	/// <summary>
	/// 共通定数クラス
	/// </summary>
	public static class GameCommonConf
	{		
		/// <summary>
		/// 属性定数
		/// </summary>
		public const int ELEMENT_RED    = 1;
		/// <summary>
		/// Ids run 1 to 7 with no zero; RECOVERY takes 6, the same number as RECOVERY_NUM, and
		/// ELEMENT_HINDER is in none of the dictionaries below.
		/// </summary>
		public const int ELEMENT_BLUE   = 2;
		public const int ELEMENT_GREEN  = 3;
		public const int ELEMENT_YELLOW = 4;
		public const int ELEMENT_PURPLE = 5;
		public const int RECOVERY       = 6;
		public const int ELEMENT_HINDER = 7;

    /// <summary>
    /// Runs once, on the first use of a static field such as ELEMENT_NAME; const reads are inlined
    /// by the compiler and do not trigger it.
    /// </summary>
    static GameCommonConf()
    {
      // Only ids 1 to 5 get names, so ELEMENT_NAME[RECOVERY] or ELEMENT_NAME[ELEMENT_HINDER]
      // throws KeyNotFoundException, while TryGetValue returns false.
      ELEMENT_NAME = new Dictionary<int, string>();
      ELEMENT_NAME.Add(ELEMENT_RED, "火");
      ELEMENT_NAME.Add(ELEMENT_BLUE, "水");
      ELEMENT_NAME.Add(ELEMENT_GREEN, "木");
      ELEMENT_NAME.Add(ELEMENT_YELLOW, "光");
      ELEMENT_NAME.Add(ELEMENT_PURPLE, "闇");

      // Each key maps to itself, so 3 returns 3; a duplicate key here would throw during type
      // initialization and make every later use of the class fail.
      PANEL_COLOR_TO_ELEMENT = new Dictionary<int, int>()
      {
        {ELEMENT_RED, ELEMENT_RED},
        {ELEMENT_BLUE, ELEMENT_BLUE},
        {ELEMENT_GREEN, ELEMENT_GREEN},
        {ELEMENT_YELLOW, ELEMENT_YELLOW},
        {ELEMENT_PURPLE, ELEMENT_PURPLE},
        {RECOVERY, RECOVERY}
      };

      // Mirrors PANEL_COLOR_TO_ELEMENT entry for entry, so a round trip through both maps returns
      // the starting id only while the two are edited together.
      ELEMENT_TO_PANEL_COLOR = new Dictionary<int, int>()
      {
        {ELEMENT_RED, ELEMENT_RED},
        {ELEMENT_BLUE, ELEMENT_BLUE},
        {ELEMENT_GREEN, ELEMENT_GREEN},
        {ELEMENT_YELLOW, ELEMENT_YELLOW},
        {ELEMENT_PURPLE, ELEMENT_PURPLE},
        {RECOVERY, RECOVERY}
      };
    }

		/// <summary>
		/// 回復の数
		/// </summary>
		public const int RECOVERY_NUM = 6;

		/// <summary>
		/// リソースのパス
		/// </summary>
		public const string RESOURCES_PATH = "Scene/MainGame/";
	
		/// <summary>
		/// エフェクトリソースのパス
		/// </summary>
		public const string RESOURCES_EFFECT_PATH = "Scene/MainGame/Effect/";
		
		/// <summary>
		/// カメラのz座標
		/// </summary>
		public const int POS_Z_BACK_BASE = 12;
		/// <summary>
		/// Depths step down by one from 12 to 6, so a new layer between two of them needs
		/// renumbering.
		/// </summary>
		public const int POS_Z_BACK_MOVE = 11;
		public const int POS_Z_BACKGROUND = 10;
		public const int POS_Z_REAR_PANEL = 9;
		public const int POS_Z_PANEL = 8;
		public const int POS_Z_FRONT_PANEL = 7;
		public const int POS_Z_OUTER_FRAME = 6;

		/// <summary>
		/// Battle depths are floats and leave 3.0 free between the effect and player values.
		/// </summary>
		public const float POS_Z_BATTLE_ENEMY  = 5.0f;
		public const float POS_Z_BATTLE_EFFECT = 4.0f;
		public const float POS_Z_BATTLE_PLAYER = 2.0f;
		

		/// <summary>
		/// キャラの表示位置0～3=プレイヤー,4～5=エネミー
		/// </summary>
		public const int CHARA_POSITION_0 = 0;
		public const int CHARA_POSITION_1 = 1;
		public const int CHARA_POSITION_2 = 2;
		public const int CHARA_POSITION_3 = 3;
		public const int CHARA_POSITION_4 = 4;
		public const int CHARA_POSITION_5 = 5;

		/// <summary>
		/// ロックオンマーカー表示 
		/// </summary>
		public const float LOCK_ON_DISP_POS_Y = 3.2f;
		public const float LOCK_ON_DISP_POS_Z = 4.0f;



		/// <summary>
		/// デフォルトカメラビュー設定
		/// </summary>
		public const float CAMERA_VIEW_WIDTH  = 640.0f;
		/// <summary>
		/// At 100 pixels per unit, 640 by 960 pixels is 6.4 by 9.6 units, and half of 9.6 is the
		/// 4.8 of MAX_VIEW_HEIGHT.
		/// </summary>
		public const float CAMERA_VIEW_HEIGHT = 960.0f;
		/// <summary>
		/// ピクセル数に変換する際の計算（100ピクセル/1ユニット）
		/// </summary>
		public const float PIXEL_TO_UNITS = 100.0f;
		/// <summary>
		/// 縦の最大視野
		/// </summary>
		public const float MAX_VIEW_HEIGHT = 4.8f;

		/// <summary>
		/// エネミー配置の初期位置
		/// </summary>
		public const float ENEMY_POS_BASE = 2.3f;
		/// <summary>
		/// エネミーの最大サイズ(not scale)
		/// </summary>
		public const float ENEMY_HEIGHT_MAX_UNIT = 2.5000002f;
		/// <summary>
		/// エネミーの横のサイズ(not scale)
		/// </summary>
		public const float ENEMY_WIDTH_LIMIT = 0.6f;
		/// <summary>
		/// ゲージの横のサイズ(not scale)
		/// </summary>
		public const float ENEMY_HP_GAUGE_LIMIT = 0.6f;
		
		/// <summary>
		/// タッチ判定 レイの飛距離
		/// </summary>
		public const int RAY_DISTANCE = 20;
		
		
		/// <summary>
		/// ゲームタイプ
		/// </summary>
		public const int GAME_TYPE_NORMAL  = 0;
		/// <summary>
		/// GAME_TYPE_SPECIAL and GAME_TYPE_SP_WEEK both equal 1, so a stored 1 can't be told apart
		/// by these constants alone.
		/// </summary>
		public const int GAME_TYPE_SPECIAL = 1;
		public const int GAME_TYPE_SP_WEEK       = 1;
		public const int GAME_TYPE_SP_GUERRILLA  = 2; 
		public const int GAME_TYPE_SP_ADVENT     = 3;
		
		/// <summary>
		/// ゲームの結果
		/// </summary>
		public const int GAME_WIN    = 2;
		/// <summary>
		/// Result codes begin at 2; 0 and 1 are not used by these constants.
		/// </summary>
		public const int GAME_LOSE   = 3;
		public const int GAME_RETIRE = 4;
		
		/// <summary>
		/// 落下率の初期インデックス、リミックス
		/// </summary>
		public const int DROP_RATE_BASE_INDEX = 3;
		/// <summary>
		/// DROP_RATE_LIST keys run exactly from 3 to 12, so lookups outside that span through the
		/// indexer throw.
		/// </summary>
		public const int DROP_RATE_MAX_INDEX  = 12;
		public const float DROP_OVER_ADD_RATE = 0.4f;
		   
    		/// <summary>
		/// 回復加算率の初期インデックス
		/// </summary>
		public const int RECOVER_RATE_BASE_INDEX = 3;
		/// <summary>
		/// RECOVER_RATE_LIST keys run 3 to 10 and rise by 0.05 per step, the same as
		/// RECOVER_OVER_ADD_RATE: index 10 gives 1.00 + 7 × 0.05 = 1.35.
		/// </summary>
		public const int RECOVER_RATE_MAX_INDEX  = 10;
		public const float RECOVER_OVER_ADD_RATE = 0.05f;
		   
    		/// <summary>
		/// コンボ攻撃倍率の初期インデックス
		/// </summary>
		public const int COMBO_RATE_BASE_INDEX = 1;
		/// <summary>
		/// COMBO_RATE_LIST keys run 1 to 10 and rise by 0.01 per step, matching
		/// COMBO_OVER_ADD_RATE: index 10 gives 1.09.
		/// </summary>
		public const int COMBO_RATE_MAX_INDEX  = 10;
		public const float COMBO_OVER_ADD_RATE = 0.01f;

		/// <summary>
		/// 属性有利時の攻撃倍率
		/// </summary>
		public const float ELEMENT_ADVANTAGE_RATE = 2.0f;
		/// <summary>
		/// The two rates multiply to 1.0, so one advantage and one disadvantage cancel.
		/// </summary>
		public const float ELEMENT_DIS_ADVANTAGE_RATE = 0.5f;

		/// <summary>
		/// ダメージタイプ
		/// </summary>
		public const int DAMAGE_TYPE_DEFAULT = 0;
		public const int DAMAGE_TYPE_WEAK    = 1;
		public const int DAMAGE_TYPE_RESIST  = 2;
		
		/// <summary>
		/// エフェクトの発射位置（下側）
		/// </summary>
		public const float EFFECT_EMIT_POS_Y = 2.0f;
		
		/// <summary>
		/// エフェクトの発射位置（画面中央）
		/// </summary>
		public const float EFFECT_EMIT_CENTER_POS_Y = 2.7f;
		
		/// <summary>
		/// エフェクトゲージの限界位置
		/// </summary>
		public const float EFFECT_GAUGE_START_POS = -2.74f;
		/// <summary>
		/// The gauge spans 2.95 − (−2.74) = 5.69 units.
		/// </summary>
		public const float EFFECT_GAUGE_END_POS = 2.95f;
		
		/// <summary>
		/// エフェクトバーの最大拡大率X
		/// </summary>
		public const float EFFECT_BAR_MAX_SCALE = 142.1f;
		
  		/// <summary>
		/// 状態異常の種類
		/// </summary>
		public enum CONDITION_LIST
		{
			/// <summary>
			/// Enum values are implicit, so a member added before POISON shifts its value from 0.
			/// </summary>
			POISON,		// 毒           : 0
		}
		
		/// <summary>
		/// 状態異常の処理タイミング
		/// </summary>
		public enum CONDITION_PROCESS_TIMING
		{
			ATTACK_END,	// 攻撃ターン終了時：0
		}
		
		/// <summary>
		/// ドロップアイテム
		/// </summary>
		public enum DROP_ITEM_LIST
		{
			/// <summary>
			/// Implicit values are MONEY 0, BOOK_BRONZE 1, BOOK_SILVER 2, BOOK_GOLD 3; reordering
			/// changes any stored numbers.
			/// </summary>
			MONEY,		// お金
			BOOK_BRONZE, // 本 (Bronze)
			BOOK_SILVER, // 本 (Silver)
			BOOK_GOLD, // 本 (Gold)
		}

		/// <summary>
		/// 全体攻撃のポイント数
		/// </summary>
		public const int ALL_ATTACK_POINT_NUM = 10;


		/// <summary>
		/// プレイヤー攻撃待機時間
		/// </summary>
		public const float PLAYER_ATTACK_WAIT = 0.125f;
		/// <summary>
		/// エネミー攻撃待機時間
		/// </summary>
		public const float ENEMY_ATTACK_ACTION_TIME = 0.25f;
		public const float ENEMY_ATTACK_WAIT = 0.3f;
		public const  float ENEMY_SKILL_WAIT = 1.0f;

		/// <summary>
		/// パネルチャージエフェクトの発生レベル
		/// </summary>
		public const int PANEL_CHARGE_EFFECT_LV1 = 3;
		/// <summary>
		/// Levels ascend 3, 5, 10.
		/// </summary>
		public const int PANEL_CHARGE_EFFECT_LV2 = 5;
		public const int PANEL_CHARGE_EFFECT_LV3 = 10;

		/// <summary>
		/// パネル変化技最大種類数
		/// </summary>
		public const int PANEL_SKILL_ALL = 999;

		/// <summary>
		/// CSVで定義する属性と表記の文字列
		/// </summary>
		public static readonly Dictionary<int, string> ELEMENT_NAME;

		/// <summary>
		/// 属性:パネル 対応リスト
		/// </summary>
		public static readonly Dictionary<int,int> PANEL_COLOR_TO_ELEMENT;
		public static readonly Dictionary<int,int> ELEMENT_TO_PANEL_COLOR;

		/// <summary>
		/// SimplecsvのTextColor用の定義
		/// </summary>
		public static Color32 TEXT_COLOR_RED    = new Color32(255, 0, 0, 255);
		/// <summary>
		/// Color32 takes bytes 0 to 255 in RGBA order; every alpha is 255, and TEXT_COLOR_NONE is
		/// plain white. These fields are writable, so assigning one changes the color for every
		/// later reader.
		/// </summary>
		public static Color32 TEXT_COLOR_BLUE   = new Color32(0, 150, 255, 255);
		public static Color32 TEXT_COLOR_GREEN  = new Color32(0, 255, 0, 255);
		public static Color32 TEXT_COLOR_YELLOW = new Color32(255, 255, 0, 255);
		public static Color32 TEXT_COLOR_PURPLE = new Color32(210, 0, 255, 255);
		public static Color32 TEXT_COLOR_PINK   = new Color32(250, 165, 255, 255);
		public static Color32 TEXT_COLOR_NONE   = new Color32(255, 255, 255, 255);
		
		
		/// <summary>
		/// 落下率リスト
		/// </summary>
		public static readonly Dictionary<int,float> DROP_RATE_LIST = new Dictionary<int, float>()
		{
			{3,1.00f},
			{4,1.10f},
			{5,1.20f},
			{6,2.04f},
			{7,2.14f},
			{8,2.24f},
			{9,3.09f},
			{10,3.19f},
			{11,3.29f},
			{12,4.15f},
		};
		
		
		/// <summary>
		/// 回復ダメージインデックス
		/// </summary>
		public static readonly Dictionary<int,float> RECOVER_RATE_LIST = new Dictionary<int, float>()
		{
			{3,1.00f},
			{4,1.05f},
			{5,1.10f},
			{6,1.15f},
			{7,1.20f},
			{8,1.25f},
			{9,1.30f},
			{10,1.35f},
		};
		
		
		/// <summary>
		/// コンボ攻撃インデックス
		/// </summary>
		public static readonly Dictionary<int,float> COMBO_RATE_LIST = new Dictionary<int, float>()
		{
			{1,1.00f},
			{2,1.01f},
			{3,1.02f},
			{4,1.03f},
			{5,1.04f},
			{6,1.05f},
			{7,1.06f},
			{8,1.07f},
			{9,1.08f},
			{10,1.09f},
		};
		
		
	}
}
