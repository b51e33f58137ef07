/*
 * Each time the object is enabled, a coroutine plays the sound effect five times, one second
 * apart.
 */
using UnityEngine;
using System.Collections;

public class BookOpenTrigger : AnimSEBase
{
	void OnEnable()
	{
		StartCoroutine(PlaySE());
	}

	IEnumerator PlaySE() {
		this.se.Play();
		yield return new WaitForSeconds (1.0f);
		this.se.Play();
		yield return new WaitForSeconds (1.0f);
		this.se.Play();
		yield return new WaitForSeconds (1.0f);
		this.se.Play();
		yield return new WaitForSeconds (1.0f);
		this.se.Play();
	}
}
