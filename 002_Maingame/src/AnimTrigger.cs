/*
 * Keeps a light object hidden and marks the animation running until a text-finish callback reveals
 * the light.
 */
using UnityEngine;

public class AnimTrigger : MonoBehaviour {
	[SerializeField] protected GameObject ObjLight;

	public bool isAnimation { get ;set; }
	void Awake () {
		ObjLight.SetActive(false);
		isAnimation = true;
	}

	public void OnTextFinish(){
		ObjLight.SetActive(true);
		isAnimation = false;
	}
}
