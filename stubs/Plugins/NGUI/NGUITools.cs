// A replacement for NGUI's EventDelegate, NGUITools.AddChild and NGUIText.Alignment, written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	// Removed from its list once it has run.
	public bool oneShot;

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	// Runs every delegate in the list. A callback may change the list: one it has removed does
	// not run, one it has added waits for the next time.
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate del in list.ToArray())
		{
			if (!list.Contains(del)) continue;
			del.mCallback();
			if (del.oneShot) list.Remove(del);
		}
	}

	// Replaces the content of the list with the callback.
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}
}

public static class NGUITools
{
	// Instantiates the prefab under the parent at local position zero and scale one.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
		return go;
	}
}

public static class NGUIText
{
	public enum Alignment
	{
		Left,
		Center,
	}
}
