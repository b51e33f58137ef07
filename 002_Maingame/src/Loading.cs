/*
 * Spins a loading indicator by 30 degrees about its z axis on every fifth frame.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
  
  private Vector3 rotation = new Vector3(0f, 0f, -30f);
  
  private void Update () {
    if (Time.frameCount % 5 == 0) {
      transform.Rotate(rotation);
    }
  }
}
