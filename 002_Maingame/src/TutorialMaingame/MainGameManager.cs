using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QuestManager = Maingame.QuestManager;

namespace TutorialMaingame
{
	/// <summary>
	/// Main game manager.
	/// </summary>
	public class MainGameManager : MonoBehaviour
	{					
		/// <summary>
		/// MainGameの状態管理
		/// </summary>
		public enum MainGameStatus : int { GAME_INIT, GAME_START, GAME_END };
		
		/// <summary>
		/// MainGameの終了時の状態管理
		/// </summary>
		public enum EndStatus : int { START, CHECK, END, EXIT };
		
		/// <summary>
		/// MainGameの状態保持変数
		/// </summary>
		MainGameStatus main_game_status;
		
		/// <summary>
		/// MainGameの終了時の状態保持変数
		/// </summary>
		EndStatus end_status;
		
		/// <summary>
		/// Quest managerクラス.
		/// </summary>
		[SerializeField]
		protected QuestManager questManagerCs;

		/// <summary>
		/// ゲームデータ管理クラス.
		/// </summary>
		GameDataAPI gameDataApi;
		
		/// <summary>
		/// Puzzle管理クラス
		/// </summary>
		[SerializeField]
		protected PuzzleManager puzzleManager;
		
		/// <summary>
		/// TutorialのId
		/// </summary>
		int tutorial_id;
		
		/// <summary>
		/// 状態管理変数を初期化する
		/// </summary>
		void Awake()
		{
			
			// ゲームデータをセットするクラス
			gameDataApi = GetComponent<GameDataAPI>();
			
			// APIで取得したデータ取得
			APIResult gameResponse = (APIResult) Cache.getInstance().get( Defs.CACHE_KEY.MAINGAME_DATA.ToString() );
			
			// チュートリアルIDをセット
			tutorial_id = System.Convert.ToInt32( PlayerPrefs.GetString( Defs.TUTO_PLAYER_PREFS_KEY.TUTORIAL_MAINGAME_ID.ToString() ) );
			
			// Only these two exception types are caught and printed; the game then continues with
			// whatever data was set before the failure.
			try
			{
				// --- ゲームデータをAPIから初期化 ---
				gameDataApi.SetGameDataByApi( gameResponse );
				
				// クエストマネージャーにチュートリアルIDをセット
				questManagerCs.tutorial_id = tutorial_id;
			}
			// 配列範囲外参照例外
			catch(ArgumentOutOfRangeException e)
			{
				// If assignment fails, questManagerCs.tutorial_id may be left unset while the
				// local tutorial_id still chooses the next scene.
				print( e.ToString() );
			}
			// 型キャストのエラー
			catch(InvalidCastException e)
			{
				print( e.ToString() );
			}
			
			
			// 終了判定の初期化
			end_status = EndStatus.START;
		}
		
		// Use this for initialization
		void Start ()
		{
			// ゲームの初めは、ゲーム開始の処理
			main_game_status = MainGameStatus.GAME_INIT;			
		}
		
		// Update is called once per frame
		void Update ()
		{
			// 状態を管理する
			switch( main_game_status )
			{
				// ゲーム開始処理
				case MainGameStatus.GAME_INIT:
					// ゲーム開始のステータスに移行する
					main_game_status = MainGameStatus.GAME_START;
				
					// クエスト管理にゲーム開始処理を行わせる
					questManagerCs.setStatus_GAMEINIT();
				
					// GAME_INIT runs for one frame only; the state is switched before the quest
					// call so it is never repeated.
					break;
				
				// ゲーム開始
				case MainGameStatus.GAME_START:
					// ゲーム終了判定
					if ( questManagerCs.resultQuestEndFlg == true )
					{
						// ゲーム終了
						main_game_status = MainGameStatus.GAME_END;
					}
					
					break;
				
				// ゲーム終了処理
				case MainGameStatus.GAME_END:
					// The end sequence spreads over frames: START moves to END next frame, END
					// cleans up once and starts loading, EXIT does nothing from then on.
					switch (end_status)
					{
					// ゲーム終了処理
					case EndStatus.START:
						// 状態を終了にする
						end_status = EndStatus.END;
					
						break;
					
					// ゲーム終了
					case EndStatus.END:
						
						// ゲームで使用したデータ削除
						gameDataApi.DeleteGameData();
	
						// ローディング画面を作ってシーン遷移を行う
						if( this.tutorial_id == Defs.TUTORIAL_MAINGAME_START )
						{
							// 最初は、チュートリアル1を終了したので、2をプレイする
							StartCoroutine( this.MoveScene("TutoCharaSelect") );
						}
						else
						{
							// リザルトシーンへ遷移する
							StartCoroutine( this.MoveScene("TutoMainGameResult") );
						}
	
						// 状態を終了処理にする。状態を変えることによって、UpdateからReturnさせている
						end_status = EndStatus.EXIT;
	
	
						// Setting EXIT stops END from running again, which would delete data twice
						// and start a second scene load.
						break;
                
					// 終了完了
					case EndStatus.EXIT:
						break;
					}
				
					break;
			}
		}

		/// <summary>
		/// 少し待って、指定したシーンへ遷移する
		/// </summary>
		/// <param name="scene">Scene.</param>
		private IEnumerator MoveScene( string scene )
		{
			// Short delay before loading; Application.LoadLevel is synchronous and replaces the
			// current scene.
			yield return new WaitForSeconds( 0.1f );
			
			Application.LoadLevel( scene );
		}
	}
}
