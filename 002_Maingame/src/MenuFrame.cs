/*
 * Holds references to the menu's background, header, footer, telop and loading indicators for
 * other code to reach.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuFrame : MonoBehaviour {
  public GameObject bg;
  public GameObject header;
  public GameObject footer;
  public Telop telop;
  public List<GameObject> loadingIndicator;
}
