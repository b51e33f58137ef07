/*
 * Moves the object around a horizontal circle of radius r about its parent's origin, advancing
 * speed degrees per frame. With speed 2, one lap takes 180 frames, whatever the frame rate.
 */
using UnityEngine;

public class TrailHelper : MonoBehaviour {
	private Vector3 pos = Vector3.zero;
	public float r = 5f;
	public float speed = 2f;
	
	void Update () {
		float radian = this.speed * Time.frameCount / 180f * Mathf.PI;
		
		pos.x = this.r * Mathf.Cos(radian);
		pos.y = 0f;
		pos.z = this.r * Mathf.Sin(radian);
		
		this.transform.localPosition = pos;
	}
}
