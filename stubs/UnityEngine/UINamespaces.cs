// A stand-in for the namespaces of Unity's UI assembly (UnityEngine.UI, UnityEngine.EventSystems), which the game names only in using lines.
namespace UnityEngine.UI
{
	internal static class Placeholder
	{
	}
}

namespace UnityEngine.EventSystems
{
	internal static class Placeholder
	{
	}
}
