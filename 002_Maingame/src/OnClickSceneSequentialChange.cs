/*
 * Like a single scene-change button, but it hands the whole scenes array to
 * MenuMain.pushSceneWithHistory, adding argument when it is set. Listed cache keys are first
 * removed by their enum names. isClicked only guards re-entry during the call.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnClickSceneSequentialChange : MonoBehaviour
{
    [SerializeField]
    protected MenuMain.Scenes[] scenes;
    [SerializeField]
    protected object argument;
    private bool isClicked = false;
    [SerializeField] protected List<Defs.CACHE_KEY> onClickClearCache = new List<Defs.CACHE_KEY>();

    private void OnClick()
    {
        if (isClicked)
        {
            return;
        }
        isClicked = true;
        foreach (Defs.CACHE_KEY cache_keyClear in onClickClearCache)
        {
            Cache.getInstance().remove(cache_keyClear.ToString());
        }
        if (argument != null)
        {
            MenuMain.Instance.pushSceneWithHistory(scenes, argument);
        }
        else
        {
            MenuMain.Instance.pushSceneWithHistory(scenes);
        }
        isClicked = false;
    }
}
