/*
 * Shows an embedded web view whose edges are set by two marker objects, and drains the web view's
 * message queue every frame. Start hides both markers and records their screen positions through
 * m_camera. InitWebView turns those positions into margins, so it must run after Start; before
 * that, the margins come from zero vectors. Every polled message goes to OnMessage, which ignores
 * its content and loads a fixed page.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CommonWebView : MonoBehaviour
{
	private string StatusMessage;

	public GameObject Cube_Left;
	private Vector2 m_cube_Left;

	public GameObject Cube_Right;
	private Vector2 m_cube_Right;

	public Camera m_camera;

	// Use this for initialization
	void Start()
	{
		//起動初期は、画面外に出しておく
		Cube_Left.SetActive(false);
		Cube_Right.SetActive(false);

		//カメラの位置から座標系に変換
		m_cube_Left = m_camera.WorldToScreenPoint(Cube_Left.transform.position);
		m_cube_Right = m_camera.WorldToScreenPoint(Cube_Right.transform.position);
	}

	public void InitWebView(string Url)
	{
		Debug.Log("InitWebView called.");

		//webViewをUnity上で起動させる宣言
		WebMediator.Install();
		//Editor等のプレイヤーによってそれぞれ起動方法を書き分ける
		switch (Application.platform)
		{
			//Android用
			case RuntimePlatform.Android:
				//Iosスクリーンショット検査の為に採用
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
			//IOS用
			case RuntimePlatform.IPhonePlayer:
				{
					WebMediator.LoadUrl(Url,"");
					// Margins are left, top, right, bottom in pixels, and screen y counts up from
					// the bottom, hence Screen.height minus y for the top. Example on a 640x1136
					// screen: left marker at (40,1000) gives left 40 and top 136, and right marker
					// at (600,100) gives right 40 and bottom 100.
					WebMediator.SetMargin((int)m_cube_Left.x, Screen.height - (int)m_cube_Left.y, Screen.width - (int)m_cube_Right.x, (int)m_cube_Right.y);
					WebMediator.Show();
					break;
				}
			//Unity上では起動させない宣言
			case RuntimePlatform.OSXWebPlayer ://unity上では起動させない。
			case RuntimePlatform.WindowsWebPlayer ://unity上では起動させない。
			default:
				break;
		}
	}

	// Update is called once per frame
	void Update()
	{
		ProcessMessage();
	}

	/// <summary>
	/// メッセージが溜まっているので処理する（かならず呼ばないと溜まり続けてメモリリークする）
	/// </summary>
	void ProcessMessage()
	{
		while (true)
		{
			WebMediatorMessage message = WebMediator.PollMessage();
			if (message == null)
			{
				break;
			}

			OnMessage(message);
		}
	}

	/// <summary>
	/// キャンペーンへ移行した時のメソッド
	/// </summary>
	/// <param name="message"></param>
	void OnMessage(WebMediatorMessage message)
	{
		//キャンペーン用のWEBへ遷移
		WebMediator.LoadUrl("http://webview-test.example/test/TestWebVIew/index.html", "UserID-XXX");
	}
}
