/*
 * Shows a text asset in a label at Start and resets the scroll view to its start position.
 */
using UnityEngine;

public class SettlementView : MonoBehaviour
{
    public TextAsset text = null;
    public UILabel showText;

    public UIScrollView uiScrollView;

    void Start()
    {
        this.showText.text = this.text.text;
        this.uiScrollView.ResetPosition();
    }
}
