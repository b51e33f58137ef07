/*
 * A component holding one public integer for other objects to read or set.
 */
using UnityEngine;

public class IntValue : MonoBehaviour {
	public int value;
}
