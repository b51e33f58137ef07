/*
 * Switches between two backdrop-and-dialog pairs: the first stays as set in the scene until
 * PushChara hides it and shows the second.
 */
using UnityEngine;

public class TutoUnitPowerupMaterialView : MonoBehaviour {

	public GameObject ObjBlackBack1;
	public GameObject ObjBlackBack2;
	public GameObject ObjDialog1;
	public GameObject ObjDialog2;

	/// <summary>
	/// Only the second pair is hidden here.
	/// </summary>
	private void Start () {
		ObjBlackBack2.SetActive(false);
		ObjDialog2.SetActive(false);
	}

	/// <summary>
	/// Repeat calls change nothing, and nothing here shows the first pair again.
	/// </summary>
	public void PushChara () {
		ObjBlackBack1.SetActive(false);
		ObjDialog1.SetActive(false);

		ObjBlackBack2.SetActive(true);
		ObjDialog2.SetActive(true);
	}

}
