/// <summary>
/// A write-only text property that forwards its value to the Android clipboard helper.
/// </summary>
public static class Clipboard
{
	public static string text {
		set {
			AndroidTools.SetClipBord(value);
		}
	}
}
