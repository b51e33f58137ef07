using UnityEngine;

/// <summary>
/// Marker component for GetUnit to find on the frame prefabs.
/// </summary>
public class GetUnitBase : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
