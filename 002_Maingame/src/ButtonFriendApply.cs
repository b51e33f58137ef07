/*
 * Records which of three button kinds this object is, set per instance, for its click handler to
 * branch on.
 */
using UnityEngine;

public class ButtonFriendApply : MonoBehaviour
{
  public enum SceneState
  {
    YES,
    NO,
    OK
  }
  public SceneState button_type;

  private void OnClick()
  {
    switch( button_type )
    {
      case SceneState.YES:
        break;

      case SceneState.NO:
        break;

      case SceneState.OK:
        break;

      default:
        break;
    }
  }
}
