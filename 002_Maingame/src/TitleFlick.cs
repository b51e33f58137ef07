/*
 * Starts the title sequence with a flick. A rightward drag that moves more than flickDistance in
 * one step slides ObjDrop with iTween. When the move ends, a start sound plays, and
 * Title.pushStart runs one second later.
 */
using UnityEngine;
using System.Collections;

public class TitleFlick : MonoBehaviour
{
    public GameObject ObjTitle;
    public GameObject ObjDrop;
	public GameObject ObjFlickToStart;
    private bool exclusiveFlg = false;
    
    [SerializeField]
    private float flickDistance = 10f;
    
    [SerializeField]
    private float dropSpeed = 1f;

    private void OnDrag(Vector2 delta)
    {
        if(exclusiveFlg)
        {
            return;
        }

        // Only a single drag step with delta.x above 10 counts; the flag then ignores all later
        // drags.
        if (delta.x > flickDistance)
        {
            exclusiveFlg = true;
            
            // 「FLICK TO START」削除
            iTween.MoveTo(ObjDrop, iTween.Hash("x", 132f, "islocal", true, "time", dropSpeed, "oncomplete", "StartRoutine", "oncompletetarget", this.gameObject));
			ObjFlickToStart.SetActive(false);
        }
    }

    private void StartRoutine()
    {
        StartCoroutine(SendStart());
    }

    private IEnumerator SendStart()
    {
        // スタート挙動音.
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("skill_ok");
        
        // The one-second wait lets the start sound play before the scene changes.
        yield return new WaitForSeconds(1f);
        
        ObjTitle.GetComponent<Title>().pushStart();
    }
}
