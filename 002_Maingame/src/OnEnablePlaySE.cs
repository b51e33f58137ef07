/*
 * Plays the inherited se sound whenever this object becomes enabled.
 */
using UnityEngine;

public class OnEnablePlaySE : AnimSEBase {

	public string sename;

	void OnEnable () {
		se.Play();
	}
}
