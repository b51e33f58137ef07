using UnityEngine;

public class VersionInfo : MonoBehaviour {
    
	public UILabel goVerTxt;
	
	// Use this for initialization
	void Start () {
		// The version text is fixed here, not read from the build settings.
		goVerTxt.text = "Version a1.0.4";
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
