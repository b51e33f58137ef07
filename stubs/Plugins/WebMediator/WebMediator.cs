// A stand-in for the WebMediator web view plug-in: there is no web view here; calls are logged and no message ever arrives.
using UnityEngine;

public class WebMediator
{
	public static void Install()
	{
		Debug.Log("WebMediator.Install");
	}

	public static void LoadUrl(string url, string userId)
	{
		Debug.Log("WebMediator.LoadUrl " + url);
	}

	public static void SetMargin(int left, int top, int right, int bottom)
	{
	}

	public static void Show()
	{
		Debug.Log("WebMediator.Show");
	}

	public static WebMediatorMessage PollMessage()
	{
		return null;
	}
}

public class WebMediatorMessage
{
}
