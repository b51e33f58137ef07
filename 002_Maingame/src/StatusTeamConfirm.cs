/*
 * Shows a team confirmation summary through labels the caller fills: leader and friend skill names
 * and explanations, total attack, recovery and team text.
 */
using UnityEngine;

public class StatusTeamConfirm : MonoBehaviour
{
    public UILabel lblLederSkl;

    public UILabel lblLederSklExpla;

    public UILabel lblFriendSkl;

    public UILabel lblFriendSklExpla;

    public UILabel lblLederText;

    public UILabel lblTeamText;

    public UILabel lblSubText;

    public UILabel lblCharaStatus;

    public UILabel lblTotalAtk;

    public UILabel lblTotalRecover;

    private void Awake()
    {
    }

    /// <summary>
    /// The fixed leader and sub captions are written once on Start, not through setters.
    /// </summary>
    private void Start()
    {
        lblLederText.text = "リーダー";
        lblSubText.text = "サブ";
    }

    private void Update()
    {
    }

    /// <summary>
    /// The given name is shown after a fixed leader skill caption prefix.
    /// </summary>
    public void setLederSkl(string text)
    {
        lblLederSkl.text = "リーダースキル：" + text;
    }

    public void setLederSklExpla(string text)
    {
        lblLederSklExpla.text = text;
    }

    public void setFriendSkl(string text)
    {
        lblFriendSkl.text = "フレンドリースキル：" + text;
    }

    public void setFriendSklExpla(string text)
    {
        lblFriendSklExpla.text = text;
    }

    public void setTotalAtk(string text)
    {
        lblTotalAtk.text = text;
    }

    public void setTotalRecovery(string text)
    {
        lblTotalRecover.text = text;
    }

    /// <summary>
    /// Requires a UISprite on this same object, whose sprite is swapped by name.
    /// </summary>
    public void setBackground(string paramSpriteName)
    {
        base.gameObject.GetComponent<UISprite>().spriteName = paramSpriteName;
    }

    public void setTeamText(string text)
    {
        lblTeamText.text = text;
    }
}
