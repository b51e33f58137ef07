/*
 * Keeps an inspector array of prefabs; Start and Update do nothing.
 */
using UnityEngine;

public class CommonDialogMultiContent : MonoBehaviour {

	
	[SerializeField]
	protected GameObject[] prefabs;
	
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
