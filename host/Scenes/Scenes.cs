using System.Reflection;
using UnityEngine;

/// <summary>
/// The scene table: each file in Scenes/ adds the scenes of its part in a static method named Register…
/// </summary>
public static partial class Scenes
{
	public static void Register()
	{
		foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
			if (m.Name.StartsWith("Register") && m.Name != "Register") m.Invoke(null, null);
		foreach (string name in new System.Collections.Generic.List<string>(StandIn.Scenes.Keys))
			StandIn.Scenes[name] = Scene.Building(StandIn.Scenes[name]);
	}
}
