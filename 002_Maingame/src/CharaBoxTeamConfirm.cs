/*
 * Exposes a label and image slot; setCharaStatus overwrites the label's text.
 */
using UnityEngine;

public class CharaBoxTeamConfirm : MonoBehaviour
{
    public UILabel lblCharaStatus;

    public GameObject chara_img;

    public void setCharaStatus(string text)
    {
        lblCharaStatus.text = text;
    }
}
