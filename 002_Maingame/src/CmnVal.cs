/*
 * On Awake, fills static paths for streaming assets and persistent data plus the asset bundle
 * suffix. Readers see null until this component wakes.
 */
using UnityEngine;

public class CmnVal : MonoBehaviour {

	public static string streaming_path;
	public static string persistent_path;
	public static string assetbundle_file_type;

	// Use this for initialization
	void Awake () {

		// This is a jar URL into the package's assets folder, in the form Android uses for
		// streaming assets.
		streaming_path = "jar:file://" + Application.dataPath + "!/assets/";
		assetbundle_file_type = ".unity3d_android";
		persistent_path = Application.persistentDataPath + "/";
	}
}
