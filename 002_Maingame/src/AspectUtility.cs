/*
 * Fits the camera's viewport to a fixed width:height ratio, centred and letterboxed or
 * pillarboxed, by computing a normalized rect from the screen size and assigning it to the
 * attached Camera in Awake, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AspectUtility : MonoBehaviour
{
    public float m_x_aspect = 2.0f;
    public float m_y_aspect = 3.0f;

    void Awake()
    {
        Camera camera = GetComponent<Camera>();
        Rect rect = calcAspect(m_x_aspect, m_y_aspect);
        camera.rect = rect;
    }

    public Rect calcAspect(float width, float height )
    {
        float target_aspect = width / height;
        float window_aspect = (float)Screen.width / (float)Screen.height;
        float scale_height = window_aspect / target_aspect;

        Rect rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

        // scale_height is window aspect over target aspect; with 2:3 on a 16:9 screen it is about
        // 2.67, so width becomes 0.375 and x 0.3125.
        if (1.0f > scale_height)
        {
            rect.x = 0;
            rect.y = (1.0f - scale_height) / 2.0f;
            rect.width = 1.0f;
            rect.height = scale_height;
        }
        else
        {
            float scale_width = 1.0f / scale_height;
            rect.x = (1.0f - scale_width) / 2.0f;
            rect.y = 0;
            rect.width = scale_width;
            rect.height = 1.0f;
        }
        return rect;
    }
}
