// A stand-in for the Unity engine: Application (scene loading through StandIn.Scenes), AsyncOperation, Time and Screen.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, OSXWebPlayer = 3, WindowsWebPlayer = 5,
		IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public enum ThreadPriority { Low = 0, BelowNormal = 1 }

	public class AsyncOperation
	{
		bool allow = true;
		public bool isDone { get; internal set; }
		public int priority { get; set; }
		public bool allowSceneActivation { get { return allow; } set { allow = value; } }
	}

	public static class Application
	{
		static string loaded = "";
		public static string loadedLevelName { get { return loaded; } internal set { loaded = value; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Always LinuxPlayer in this stub, whatever machine runs it, where Unity reports the
		/// platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; }

		static string Folder(string path) { Directory.CreateDirectory(path); return path; }
		static string Base { get { return Path.Combine(Path.GetTempPath(), "unity-standin"); } }
		public static string dataPath { get { return Path.Combine(Base, "Data"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static string persistentDataPath { get { return Folder(Path.Combine(Base, "persistent")); } }

		/// Takes effect at the start of the next frame (as at the end of this one in Unity).
		public static void LoadLevel(string name) { Engine.QueueLoad(name, false, null); }
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.QueueLoad(levelName, false, op);
			return op;
		}
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.QueueLoad(levelName, true, op);
			return op;
		}

		/// <summary>
		/// Only logs in this stub, where Unity opens the URL in the default browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit()
		{
			StandIn.QuitRequested = true;
			Debug.Log("Application.Quit");
		}
	}

	/// Virtual time: each frame advances time by StandIn.FrameTime.
	public static class Time
	{
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get { return StandIn.FrameTime; } }
		public static float fixedTime { get { return (float)Engine.now; } }
		public static int frameCount { get { return Engine.frame; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 640 by 1136 in this stub, where Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}
}
