// A stand-in for the Facebook SDK's Facebook.MiniJSON namespace, which the game names only in using lines.
namespace Facebook.MiniJSON
{
	internal static class Placeholder
	{
	}
}
