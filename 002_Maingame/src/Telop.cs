/*
 * Setting text to a non-empty string shows this object and passes the string to marqueeText; an
 * empty string hides the object.
 */
using UnityEngine;

public class Telop : SingletonMonoBehaviour<Telop> {
	public Marquee marqueeText;

	public string text {
		set {
			if (value.Length > 0) {
				gameObject.SetActive(true);
				marqueeText.text = value;
			}
			else {
				gameObject.SetActive(false);
			}
		}

	}
}
