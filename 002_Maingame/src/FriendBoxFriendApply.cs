/*
 * Holds three labels for a friend entry's name, level and play time, each setter writing the given
 * text straight into its label.
 */
using UnityEngine;

public class FriendBoxFriendApply : MonoBehaviour
{
  public UILabel lblNameText;
  public UILabel lblLevelText;
  public UILabel lblPlayTimeText;

  void Awake ()
  {
  }

  void Start ()
  {
  }

  void Update ()
  {
  }

  public void setName( string text )
  {
    lblNameText.text = text;
  }

  public void setLevel( string text )
  {
    lblLevelText.text = text;
  }

  public void setPlayTime( string text )
  {
    lblPlayTimeText.text = text;
  }
}
