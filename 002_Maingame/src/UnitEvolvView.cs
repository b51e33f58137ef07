/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class UnitEvolvView : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}
