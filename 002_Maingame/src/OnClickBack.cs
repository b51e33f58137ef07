/*
 * On click, sends MenuMain back one history step. isClicked is never reset, so only the first
 * click on this component has any effect.
 */
using UnityEngine;

[AddComponentMenu("TORRENIA/OnClick history back")]
public class OnClickBack : MonoBehaviour
{
    private bool isClicked = false;

    private void OnClick()
    {
        if (isClicked)
        {
            return;
        }

        isClicked = true;
        MenuMain.Instance.historyBack();
    }
}
