/*
 * Holds a flag that is true from Start until AnimationEnd is called; AnimationDestroy destroys the
 * GameObject.
 */
using UnityEngine;

public class AnimationFirstClear : MonoBehaviour
{
	public bool isAnimation {get;set;}
	
	private void Start() {
		isAnimation = true;
	}
	
	private void Update() { }
	
	public void AnimationEnd() {
		isAnimation = false;
	}
	
	public void AnimationDestroy() {
		Destroy(gameObject);
	}
}
