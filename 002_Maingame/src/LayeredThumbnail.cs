/*
 * Shows a unit thumbnail over a frame: setting unitid loads the image in a coroutine, and setting
 * element picks the frame sprite.
 */
using UnityEngine;

public class LayeredThumbnail : MonoBehaviour {
  [SerializeField]
  protected UISprite unitThumbnail;
  [SerializeField]
  protected string[] frameName;
  [SerializeField]
  protected UISprite unitFrame;
  public int unitid {
    set {
      StartCoroutine(ResourceManager.SetThumbnail(value, unitThumbnail, null));
    }
  }

  public int element {
    set {
      // Elements start at 1 and wrap around the names; with three names, elements 1 and 4 both use
      // index 0.
      unitFrame.spriteName = frameName[(value - 1) % frameName.Length];
    }
  }
}
