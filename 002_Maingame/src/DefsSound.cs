using UnityEngine;

/// <summary>
/// サウンド・定義
/// </summary>
public static class DefsSound {

	/// <summary>
	/// サウンドパス
	/// </summary>
	public const string SOUND_PATH = "Sound/";

	//--------------
	// メニュー用SE
	//--------------
	/// <summary>
	/// ボタン
	/// </summary>
	public const string SE_BACK = "back";

	/// <summary>
	/// クリア
	/// </summary>
	public const string SE_CLEAR = "clear";

	/// <summary>
	/// カウント
	/// </summary>
	public const string SE_COUNT = "count";

	/// <summary>
	/// ドロップ
	/// </summary>
	public const string SE_DROP = "drop";

	/// <summary>
	/// ガチャ
	/// </summary>
	public const string SE_GACHAN = "gachan";

	/// <summary>
	/// ガチャレア
	/// </summary>
	public const string SE_GACHAR = "gachar";

	/// <summary>
	/// ガチャSR
	/// </summary>
	public const string SE_GACHASR = "gachasr";

	/// <summary>
	/// ゲームオーバー
	/// </summary>
	public const string SE_GAMEOVER = "gameover";

	/// <summary>
	/// NG時の音
	/// </summary>
	public const string SE_NG = "ng";

	/// <summary>
	/// プレイヤーレベルアップ
	/// </summary>
	public const string SE_PLVUP = "plvup";

	/// <summary>
	/// スクロール
	/// </summary>
	public const string SE_SCROLL = "scroll";

	/// <summary>
	/// セレクト
	/// </summary>
	public const string SE_SELECT = "select";

	/// <summary>
	/// 売却
	/// </summary>
	public const string SE_SELL = "sell";

	/// <summary>
	/// スター
	/// </summary>
	public const string SE_STAR = "star";

	/// <summary>
	/// スタート
	/// </summary>
	public const string SE_START = "start";

	/// <summary>
	/// ユニットレベルアップ
	/// </summary>
	public const string SE_ULVUP = "ulvup";

	/// <summary>
	/// 初回クリア時演出SE
	/// </summary>
	public const string SE_FIRST_CLEAR = "first_clear";


	//--------------
	// Quest用SE
	//--------------

	/// <summary>
	/// 軌跡（パズル駒動かしている時）用SE
	/// </summary>
	public const string SE_TRAIL_EFFECT = "effect";

	/// <summary>
	/// 煙（Maingameでユニットと敵のSkillで使用） 
	/// </summary>
	public const string SE_SMOKE = "bowan";
	
	/// <summary>
	/// 魔方陣(Maigameでユニットの召喚に使用) 
	/// </summary>
	public const string SE_MAGIC_SQUARE = "magic_square";
	
	
	/// <summary>
	/// メインBGM
	/// </summary>
	public const string BGM_MAIN = "main";

	/// <summary>
	/// ゲーム通常時BGM
	/// </summary>
	public const string BGM_GAME_DEFAULT = "bgmNormal";

	/// <summary>
	/// ゲームボス戦BGM
	/// </summary>
	public const string BGM_GAME_BOSS = "bgmBoss";

	/// <summary>
	/// ゲームクリアBGM
	/// </summary>
	public const string BGM_GAME_CLEAR = "bgmQuestClear";

	/// <summary>
	/// ゲームオーバーBGM
	/// </summary>
	public const string BGM_GAME_OVER = "bgmGameOver";

	/// <summary>
	/// ゲームエリア１のBGM
	/// </summary>
	public const string BGM_QUEST1 = "quest1";
	
	/// <summary>
	/// ゲームエリア２のBGM
	/// </summary>
	public const string BGM_QUEST2 = "quest2";
	
	/// <summary>
	/// ゲームエリア３のBGM
	/// </summary>
	public const string BGM_QUEST3 = "quest3";		
	
	/// <summary>
	/// ゲームボス戦１のBGM
	/// </summary>
	public const string BGM_BOSS1 = "boss1";
	
	/// <summary>
	/// ゲームボス戦２のBGM
	/// </summary>
	public const string BGM_BOSS2 = "boss2";
	
	/// <summary>
	/// ゲームボス戦３のBGM
	/// </summary>
	public const string BGM_BOSS3 = "boss3";
	
	//--------------
	// クエストゲーム用SE
	//--------------	
	
	// ボス戦開始効果音
	public const string SE_BOSS = "boss";
	
	// 炎属性の単体攻撃
	public const string SE_ATTACK_RED_SIMPLE = "fire_simple";
	// 炎属性の全体攻撃
	public const string SE_ATTACK_RED_WHOLE = "fire_whole";
	
	// 水属性の単体攻撃
	public const string SE_ATTACK_BLUE_SIMPLE = "water_simple";
	// 水属性の全体攻撃
	public const string SE_ATTACK_BLUE_WHOLE = "water_whole";
	
	// 木属性の単体攻撃
	public const string SE_ATTACK_GREEN_SIMPLE = "tree_simple";
	// 木属性の全体攻撃
	public const string SE_ATTACK_GREEN_WHOLE = "tree_whole";
	
	// 闇属性の単体攻撃
	public const string SE_ATTACK_YELLOW_SIMPLE = "dark_simple";
	// 闇属性の全体攻撃
	public const string SE_ATTACK_YELLOW_WHOLE = "dark_whole";
	
	// 光属性の単体攻撃
	public const string SE_ATTACK_PURPLE_SIMPLE = "light_simple";
	// 光属性の全体攻撃
	public const string SE_ATTACK_PURPLE_WHOLE = "light_whole";
	
	// 连击音
    public const string SE_PUZZLE_COMBO_NUM_1 = "combo01";
    /// <summary>
    /// Consecutive combo sounds up to ten. A combo above ten needs its own choice of sound, because
    /// there is no combo11.
    /// </summary>
    public const string SE_PUZZLE_COMBO_NUM_2 = "combo02";
    public const string SE_PUZZLE_COMBO_NUM_3 = "combo03";
    public const string SE_PUZZLE_COMBO_NUM_4 = "combo04";
    public const string SE_PUZZLE_COMBO_NUM_5 = "combo05";
    public const string SE_PUZZLE_COMBO_NUM_6 = "combo06";
    public const string SE_PUZZLE_COMBO_NUM_7 = "combo07";
    public const string SE_PUZZLE_COMBO_NUM_8 = "combo08";
    public const string SE_PUZZLE_COMBO_NUM_9 = "combo09";
    public const string SE_PUZZLE_COMBO_NUM_10 = "combo10";
    
    // 發射落地
    public const string SE_PUZZLE_DROP_STICK = "drop";
    // 失败音
    public const string SE_PUZZLE_FAILURE = "failure";
    // 联结音
    public const string SE_PUZZLE_LINK = "link";
    // 发射开始
    public const string SE_PUZZLE_OPERATE = "operate";
    // 回复
    public const string SE_PUZZLE_RECOVER = "recover";
    
    //敌人死亡
	public const string SE_ENEMY_DEAD = "smash";
    //玩家受伤
	public const string SE_DAMAGE_TO_PLAYER = "damage";
    //敌人受伤
	public const string SE_DAMAGE_TO_ENEMY = "hurt";
    //数字音(敌人总血量爆减动画时使用)
	public const string SE_ATTACK_COUNT = "damage_count";
    //金币
	public const string SE_ITEM_GOLD = "gold";
    //追击前进
	public const string SE_MOVE_FORWARD = "forward";
    //skill ok
	public const string SE_SKILL_READY = "skill_ok";
	//skill invoke
	public const string SE_SKILL_INVOKE = "skill";

	/// <summary>
	///   Available SE
	/// </summary>
	public enum SE {
		/// <summary>
		/// 按鈕类
		/// </summary>
		Button,								// ボタン

		/// <summary>
		/// 错误
		/// </summary>
		Ng,			

		/// <summary>
		/// 滑动
		/// </summary>
		Scroll,							// スクロール
		
		/// <summary>
		/// 返回
		/// </summary>
		Back,							// 戻る
		
		/// <summary>
		/// 出售
		/// </summary>
		Sell,							// 販売
		
		/// <summary>
		/// 计数
		/// </summary>
		Count,							// カウント

		/// <summary>
		/// Members before None carry no explicit value, so each number is set by its position.
		/// Inserting or reordering a member above this changes every later value, and stored or
		/// serialized values then point at different sounds.
		/// </summary>
		Star,							// ブレイクμ	

		Drop,							// コイン落ちる
		
		/// <summary>
		/// The draw sound is chosen by the rarity tier of the result: NORMAL, RARE or SR.
		/// </summary>
		GachaGetNORMAL,                 // ガチャ出現時格好Normal
		
		GachaGetRARE,                   // ガチャ出現時格好Rare
		
		GachaGetSR,                	    // ガチャ出現時格好SR
		
		QuestStart,						// クエスト開始時
		
		PlayerLvUp,				  		// プレイヤーレベルアップ
		
		UnitLvUp,				  		// ユニットレベルアップ
		
		/// <summary>
		/// There is no string constant for this member, so mapping it to a sound file happens
		/// outside this class.
		/// </summary>
		Gauge,							// パズルゲージ

		/**
		 * 初回クリア時演出SE
		 */
		FirstClear,

		/**
		 * 軌跡（パズル駒動かしている時）用SE
		 */
		TrailEffect,

		/**
		 * 煙（Maingameでユニットと敵のSkillで使用） 
		 */
		Smoke,
		
		/**
		  *  魔方陣(Maigameでユニットの召喚に使用) 
		  * */           
		MagicSquare,
			
		
		/// <summary>
		/// Pinned far above the implicit range so that adding sounds never collides with it. New
		/// members belong above this one.
		/// </summary>
		None = 99999	// 無音
	}
}
