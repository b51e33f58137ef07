/*
 * Gives other scripts one static set of helpers for the left mouse button, with touch position
 * used when a touch is present. Every helper returns false, a zero vector or null while PopUpFlag
 * is set, so input behind a popup is ignored. touchTimer is reset on press and grows by
 * Time.deltaTime in PushMove and PushKeep.
 */
using UnityEngine;

namespace TutorialMaingame
{
    /// <summary>
    /// PCとスマフォのタッチ操作を一本化するスクリプト 
      /// </summary>
public class TouchManager : MonoBehaviour 
{
    /// <summary>
    /// Static, so one flag serves every scene object that calls these helpers.
    /// </summary>
    static bool popUpFlag = false;

    static public bool PopUpFlag
    {
        get
        {
            return popUpFlag;
        }
        set
        {
            popUpFlag = value;
        }
    }

    public static float touchTimer; //押している秒数

    //クリックした瞬間
    public static bool PushStart()
    {
        bool bRet = false;

        if (PopUpFlag)
            return bRet;

        bRet = (Input.GetMouseButtonDown(0)) ? true : false;

        if(bRet)
            touchTimer = 0;

        return bRet;
    }

    //クリックして移動中・・・・
    public static bool PushMove()
    {
        bool bRet = false;

        if (PopUpFlag)
            return bRet;

        bRet = (Input.GetMouseButton(0)) ? true : false;

        if (bRet)
        {
            // PushKeep adds the same amount, so calling both in one frame counts that frame twice.
            touchTimer += Time.deltaTime; //押して移動している時間をカウント
        }

        return bRet;
    }

    //クリックし続けている状態・・・
    public static bool PushKeep()
    {
        bool bRet = false;

        if (PopUpFlag)
            return bRet;

        bRet = (Input.GetMouseButton(0)) ? true : false;

        if (bRet)
        {
            touchTimer += Time.deltaTime; //押して移動している時間をカウント
        }


        return bRet;
    }

    //クリックが終わった瞬間
    public static bool PushUp()
    {
        bool bRet = false;

        if (PopUpFlag)
            return bRet;

        bRet = (Input.GetMouseButtonUp(0)) ? true : false;

        return bRet;
    }

    public static Vector3 PushPosition()
    {
        Vector3 vecRet = new Vector3(0, 0, 0);

        if (PopUpFlag)
            return vecRet;

        // Uses the first touch when any touch exists. Otherwise it uses the mouse.
        vecRet = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
        return vecRet;
    }

    public static float GetTouchTime()
    {
       return touchTimer;
    }


    public static GameObject GetRayHitObject()
    {
        RaycastHit hit;
        GameObject hitObject = null;

        if (PopUpFlag)
            return hitObject;

        // The mouse position has z 0, so the start point lies on the camera's plane. The ray then
        // runs 20 units along world +Z, not along the camera's view direction.
        Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (Physics.Raycast(v, Vector3.forward, out hit, 20))
        {
            hitObject = hit.collider.gameObject;
        }

        return hitObject;
    }
}
}
