/*
 * Singleton holding two side objects that survive scene loads and are shown or hidden together
 * through SetActive.
 */
using UnityEngine;

public class HideSide : SingletonMonoBehaviour<HideSide> {

  public GameObject LeftObj;
  public GameObject RightObj;
  // Use this for initialization
  void Start () {
    DontDestroyOnLoad(gameObject);
  }

  public void SetActive(bool active) {
    LeftObj.SetActive(active);
    RightObj.SetActive(active);

  }

}
