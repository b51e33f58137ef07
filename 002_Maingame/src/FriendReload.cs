/*
 * Returns to the previous menu screen as soon as this object starts.
 */
using UnityEngine;

public class FriendReload : MonoBehaviour
{
  void Start()
  {
    SingletonMonoBehaviour<MenuMain>.Instance.historyBack();
  }
}
