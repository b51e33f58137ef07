/*
 * On click, sends a PushChara message to whichever of two named tutorial views currently exist in
 * the scene, skipping absent ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutoCharaPushSend : MonoBehaviour
{
	void OnClick()
	{

		GameObject g = null;
		List<string> targets = new List<string> ();
		targets.Add ("TutoTeamBuildView");
		targets.Add ("TutoUnitPowerupMaterialView");
		foreach (string e in targets) {
			g = GameObject.Find (e);
			if (g != null) {
				g.SendMessage ("PushChara");
			}
		}
	}
}
