/*
 * Creates a loading indicator from the ObjLoading prefab as a child of this object, draws it at
 * depth 20000 and keeps it hidden until ShowLoading.
 */
using UnityEngine;

public class CommonDialogCover : MonoBehaviour {
	public GameObject ObjLoading;
	
	void Awake ()
	{
		ObjLoading = Instantiate(ObjLoading) as GameObject;
		ObjLoading.transform.parent = gameObject.transform;
		ObjLoading.transform.localPosition = new Vector3(0f, 0f, 0f);
		ObjLoading.transform.localScale = new Vector3(1f, 1f, 1f);
		UIWidget widget = ObjLoading.GetComponent<UIWidget>();
		widget.depth = 20000;
		
		HideLoading();
	}
	
	public void ShowLoading () {
		ObjLoading.SetActive(true);
	}
	
	public void HideLoading () {
		ObjLoading.SetActive(false);
	}
	

	
}
