/*
 * Start reads the sound setting and sets pitch to a random value from 0.875 to 1.125. Play starts
 * the particles, plays the sound only when the setting is 1, then removes this component.
 */
using UnityEngine;
using System;

public class ElectricChargeHelper : AnimSEBase
{
	private int _seConf;

	public void Play()
	{
		this.GetComponent<ParticleSystem> ().Play ();

		if (_seConf == 1) {
			this.se.Play ();
		}
		Destroy (this);
	}

	void Start()
	{
		_seConf = PlayerPrefs.GetInt (Defs.PLAYER_PREFS_KEY.CONF_SYS_SE.ToString ());
		this.se.pitch = 1 + (UnityEngine.Random.value * 0.25f - 0.125f);
	}
}
