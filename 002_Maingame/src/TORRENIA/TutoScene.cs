/*
 * Sets up one screen of the tutorial menu. On Awake it fixes the screen's UIRoot to a 960-pixel
 * fixed height and picks a marquee message passed from the previous screen. In Start it asks
 * TutoMenuMain to show or hide the header and footer, then runs onStart. Open and Close have no
 * callers here; TutoMenuMain sends them by name when the screen is entered and before its root is
 * destroyed.
 */
using UnityEngine;
using TORRENIA;
using System;
using System.Collections.Generic;

namespace TORRENIA
{
	/// <summary>
	/// EDIA版画面設定クラス.
	/// </summary>
	[AddComponentMenu("TORRENIA/Scene Event Trigger")]
	public class TutoScene : MonoBehaviour
	{
		
		
		/// <summary>
		/// Header Footer の表示・非表示を切り替える
		/// </summary>
		public bool requireHeader = true;
		public bool requireFooter = true;
		public string marqueeText = string.Empty;

		/// <summary>
		/// 「画面表示」した直後に実行
		/// </summary>
		public List<EventDelegate> onStart = new List<EventDelegate>();
		/// <summary>
		/// 「戻って来た」時に実行
		/// </summary>
		public List<EventDelegate> onOpen = new List<EventDelegate>();
		/// <summary>
		/// 「別画面に遷移しようとする直前」に実行
		/// </summary>
		public List<EventDelegate> onClose = new List<EventDelegate>();
		
		/// <summary>
		/// ルートのオブジェクトがアクティブになったとき呼び出されます
		/// </summary>
		void Awake()
		{
			//UIRoot取得
			UIRoot root = this.gameObject.GetComponentInChildren<UIRoot>();
			// Without a UIRoot child, the scaling setup is skipped and the root keeps its own
			// settings.
			if(root != null)
			{
				
				//android対応　UIのサイズを全てFixedSizeにする 960で統一
				root.scalingStyle = UIRoot.Scaling.FixedSize;
				root.manualHeight = 960;
			}
	
			//前画面からのメッセージを取得する　telop用
			object messages = Cache.getInstance().get(Defs.CACHE_KEY.BOOT_TELOP);
			if (messages != null)
			{
				
				// The cached telop value must be a Dictionary<string, object> keyed by screen root
				// name; any other type makes this cast throw.
				Dictionary<string, object> _messages = (Dictionary<string, object>)messages;
				
				//シーン名キーで取得したメッセージを設定
				if(_messages.ContainsKey(gameObject.name))
				{
					String _str = _messages[gameObject.name].ToString();
					
					// An empty message leaves marqueeText at its inspector value instead of
					// blanking the telop.
					if(_str.Length > 0)
					{
						marqueeText = _str;
					}
				}
			}
			
			// Set whether or not a cached message was found, so the inspector text shows when
			// nothing was passed.
			Telop.Instance.text = marqueeText;
		}
		
		/// <summary>
		/// シーンを表示した直後に呼ばれる
		/// </summary>
		void Start()
		{
			
			TutoMenuMain.Instance.showFooter(requireFooter);
			TutoMenuMain.Instance.showHeader(requireHeader);

			EventDelegate.Execute(this.onStart);
		}
		
		/// <summary>
		/// 遷移先から戻って来たときに呼ばれる
		/// </summary>
		void Open()
		{
			EventDelegate.Execute(this.onOpen);
		}
		
		/// <summary>
		/// 遷移しようとする直前に呼ばれる。
		/// </summary>
		void Close()
		{
			EventDelegate.Execute(this.onClose);
		}
	}
}
