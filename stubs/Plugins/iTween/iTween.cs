// A replacement for iTween (MoveTo, ScaleTo, ShakePosition, ValueTo, Stop): each tween is a component on its target, moved on by Time.deltaTime in Update.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutQuad,
		easeOutBack,
		linear,
	}

	// Shakes do not draw on UnityEngine.Random, so the game's own random sequence is untouched.
	static readonly System.Random shakeRandom = new System.Random();

	string type;
	Hashtable args;
	float time = 1f;
	float elapsed;
	EaseType ease = EaseType.linear;
	bool isLocal;
	Vector3[] points;
	Vector3 shakeAmount;
	float valueFrom, valueTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	// Keys: "position", or "x"/"y" for single axes, or "path" (points passed through in turn);
	// "islocal", "time" or "speed", "easetype", "oncomplete"/"oncompletetarget"/"oncompleteparams".
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	// Keys: "scale" (the local scale to reach), "time", the "oncomplete" keys.
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	// Keys: "x"/"y" (how far each axis shakes, fading over "time"), "islocal"; the object then returns to where it was.
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake"); }
	// Keys: "from", "to" (numbers), "time", "onupdate"/"onupdatetarget" (sent the value each frame), the "oncomplete" keys.
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }

	// Stops every tween on the object without completing it.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.Dispose();
	}

	static void Launch(GameObject target, Hashtable args, string type)
	{
		Hashtable keys = new Hashtable();
		foreach (DictionaryEntry e in args) keys[((string)e.Key).ToLowerInvariant()] = e.Value;
		// A new move, scale or shake replaces the one of its kind already running; values run side by side.
		if (type != "value")
		{
			foreach (iTween old in target.GetComponents<iTween>())
			{
				if (old.type == type) old.Dispose();
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = keys;
		tween.Begin();
	}

	void Dispose()
	{
		enabled = false;
		Destroy(this);
	}

	void Begin()
	{
		isLocal = args["islocal"] is bool && (bool)args["islocal"];
		if (args.Contains("easetype"))
		{
			object e = args["easetype"];
			ease = e is EaseType ? (EaseType)e : (EaseType)Enum.Parse(typeof(EaseType), e.ToString(), true);
		}
		Vector3 current = Position;
		switch (type)
		{
		case "move":
			if (args["path"] is Vector3[])
			{
				Vector3[] path = (Vector3[])args["path"];
				points = new Vector3[path.Length + 1];
				points[0] = current;
				path.CopyTo(points, 1);
			}
			else
			{
				Vector3 end = args.Contains("position") ? (Vector3)args["position"] : current;
				points = new[] { current, Axes(end) };
			}
			break;
		case "scale":
			points = new[] { transform.localScale, (Vector3)args["scale"] };
			break;
		case "shake":
			points = new[] { current };
			shakeAmount = Axes(Vector3.zero);
			break;
		case "value":
			valueFrom = Convert.ToSingle(args["from"]);
			valueTo = Convert.ToSingle(args["to"]);
			break;
		}
		if (args.Contains("time")) time = Convert.ToSingle(args["time"]);
		else if (args.Contains("speed")) time = Vector3.Distance(points[0], points[points.Length - 1]) / Convert.ToSingle(args["speed"]);
	}

	// The vector with any "x", "y" keys put in.
	Vector3 Axes(Vector3 v)
	{
		if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
		return v;
	}

	Vector3 Position
	{
		get { return isLocal ? transform.localPosition : transform.position; }
		set
		{
			if (isLocal) transform.localPosition = value;
			else transform.position = value;
		}
	}

	protected void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(t);
		if (t < 1f) return;
		Dispose();
		if (args.Contains("oncomplete")) Send("oncomplete", "oncompletetarget", args["oncompleteparams"]);
	}

	void Apply(float t)
	{
		float e = Ease(t);
		switch (type)
		{
		case "move":
			int segments = points.Length - 1;
			int i = Mathf.Min((int)(e * segments), segments - 1);
			Position = points[i] + (points[i + 1] - points[i]) * (e * segments - i);
			break;
		case "scale":
			transform.localScale = Vector3.Lerp(points[0], points[1], e);
			break;
		case "shake":
			float fade = 1f - t;
			Position = t < 1f ? points[0] + new Vector3(shakeAmount.x * Shake(), shakeAmount.y * Shake(), 0f) * fade : points[0];
			break;
		case "value":
			if (args.Contains("onupdate")) Send("onupdate", "onupdatetarget", valueFrom + (valueTo - valueFrom) * e);
			break;
		}
	}

	static float Shake()
	{
		return (float)(shakeRandom.NextDouble() * 2.0 - 1.0);
	}

	float Ease(float t)
	{
		switch (ease)
		{
		case EaseType.easeOutQuad:
			return 1f - (1f - t) * (1f - t);
		case EaseType.easeOutBack:
			const float s = 1.70158f;
			t -= 1f;
			return t * t * ((s + 1f) * t + s) + 1f;
		default:
			return t;
		}
	}

	// Sends the method named by the key to the target named by targetKey (this object by default).
	void Send(string key, string targetKey, object value)
	{
		GameObject target = args[targetKey] as GameObject;
		if (target == null) target = gameObject;
		if (value == null) target.SendMessage((string)args[key]);
		else target.SendMessage((string)args[key], value);
	}
}
