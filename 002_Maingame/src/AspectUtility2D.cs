/*
 * Sets the orthographic size of the attached camera so that a design aspect stays fully visible.
 * It runs in Awake, in the editor as well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AspectUtility2D : MonoBehaviour {

	public float m_x_aspect = 2;
	public float m_y_aspect = 3;
	public float baseSize = 5.0f;

	void Awake()
	{
		fitSize (m_x_aspect, m_y_aspect);
	}

	public void fitSize( float width, float height )
	{
		float aspect = width / height;
		float screenAspect = (float)Screen.width/(float)Screen.height;
		float x_aspect = screenAspect / aspect;
		float aspectRatio = 1;
		// Only screens narrower than the design aspect enlarge the view. For a 2:3 design (0.667)
		// on 1080x1920 (0.5625), x_aspect is 0.844, which gives a ratio of 1.185 and a size of
		// 5.93. A wider 0.75 screen keeps the size at 5.
		if( 1.0f > x_aspect ) {
			aspectRatio = 1.0f/x_aspect;
		}

		camera.orthographicSize = baseSize * aspectRatio;
		camera.rect = new Rect( 0, 0, 1, 1 );
	}
}
