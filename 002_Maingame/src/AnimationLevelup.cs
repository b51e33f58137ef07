/*
 * Holds a flag that is true from Start until AnimationEnd is called.
 */
using UnityEngine;

public class AnimationLevelup : MonoBehaviour
{
	public bool isAnimation {get;set;}

	private void Start() {
		isAnimation = true;
	}
	
	private void Update() { }

	public void AnimationEnd() {
		isAnimation = false;
	}
}
