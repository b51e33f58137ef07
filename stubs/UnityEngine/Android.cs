// A stand-in for the Unity engine: the Android JNI classes, with no Java VM (calls do nothing; a Java object asked for is a blank one, other answers are default values).
namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Blank<T>(); }
		public T GetStatic<T>(string fieldName) { return Blank<T>(); }
		protected static T Blank<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Blank<T>(); }
	}
}
