/// <summary>
/// Sends debug, error and exception logs to Unity's console only while _LogSwitch is true; it is
/// false here, so every call is ignored.
/// </summary>
public static class Lg
{
    private static bool _LogSwitch = false;

    public static void d(object str)
    {
        if (_LogSwitch) UnityEngine.Debug.Log(str);
    }

    public static void e(object str)
    {
        if (_LogSwitch) UnityEngine.Debug.LogError(str);
    }

    public static void ex(System.Exception str)
    {
        if (_LogSwitch) UnityEngine.Debug.LogException(str);
    }
}
