/*
 * Wraps one stage name label; setStageName replaces its text unchanged.
 */
using UnityEngine;

public class StageNameTeamConfirm : MonoBehaviour
{
    public UILabel lblStageName;

    public void setStageName(string text)
    {
        lblStageName.text = text;
    }
}
