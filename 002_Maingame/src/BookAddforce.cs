/*
 * Tosses the object with its rigidbody when enabled and again on the first Update while trigger is
 * true, and plays the sound on trigger contacts when playse is set, also emitting ten particles
 * when the other collider is MCRoot.
 */
using UnityEngine;
using System;

public class BookAddforce : AnimSEBase
{
	public float delay = 0;
	public long timeFrame = 0;
	public float force = 1.0f;
	public bool trigger = true;
	public bool playse = true;

	public void AddForce(){
		// The upward push is scaled by force; the sideways part is Random.value minus 0.5, so it
		// falls between -0.5 and 0.5.
		this.rigidbody.AddForce(Vector3.up * this.force + Vector3.right * (UnityEngine.Random.value - 0.5f));
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.name == "MCRoot") {
			if (timeFrame > Time.frameCount + 120) return;
			
			this.GetComponent<ParticleSystem> ().Emit (10);
			if (playse) se.Play();
		} else {
			if (playse) se.Play();
		}
	}

	void OnEnable()
	{
		timeFrame = Time.frameCount;
		AddForce();
	}

	void Update()
	{
		if (gameObject.activeInHierarchy && trigger){
			trigger = false;
			AddForce();
		}
	}
}
