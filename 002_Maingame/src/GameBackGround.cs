/*
 * Sets the serialized texture as the renderer's main texture on Awake, only when one is assigned.
 */
using UnityEngine;

public class GameBackGround : MonoBehaviour {
    
	[SerializeField]
	private Texture2D tx;

	// Use this for initialization
	private void Awake()
	{
		if (tx != null) {
			this.renderer.material.mainTexture = tx;
		}
	}
}
