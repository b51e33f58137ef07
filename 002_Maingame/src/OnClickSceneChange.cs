/*
 * On click, pushes the chosen MenuMain scene. Before that it removes each listed cache entry,
 * using the enum value's name as the key. A scene of None turns the button off. isClicked blocks
 * re-entry only while the push runs, because it is cleared afterwards, so later clicks work again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 画面遷移するためのボタン
/// </summary>
[AddComponentMenu("TORRENIA/NGUI OnClick Scene Change")]
public class OnClickSceneChange : MonoBehaviour
{
    [SerializeField] protected MenuMain.Scenes scene;
    [SerializeField] protected object argument;
    private bool isClicked = false;
    [SerializeField] protected List<Defs.CACHE_KEY> onClickClearCache = new List<Defs.CACHE_KEY>();

    public void SetScene(MenuMain.Scenes scene)
    {
        this.scene = scene;
    }

    private void OnClick()
    {
        if (scene == MenuMain.Scenes.None)
        {
            return;
        }

        if (isClicked)
        {
            return;
        }
        isClicked = true;
        foreach (Defs.CACHE_KEY cache_keyClear in onClickClearCache)
        {
            // Keys are removed by the enum member's name, for example a member named Foo removes
            // the entry "Foo".
            Cache.getInstance().remove(cache_keyClear.ToString());
        }
        // A non-null argument goes to the two-parameter pushScene overload; otherwise the scene is
        // pushed without one.
        if (argument != null)
        {
            MenuMain.Instance.pushScene(scene, argument);
        }
        else
        {
            MenuMain.Instance.pushScene(scene);
        }
        isClicked = false;
    }
}
