// A replacement for NGUI's tweens (UITweener, TweenPosition, TweenAlpha, TweenScale, TweenHeight): they run over their duration in Update on game time, then run onFinished.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
	}

	public enum Style
	{
		Once,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	// Progress from 0 (from) to 1 (to); the sign of mStep is the play direction.
	float mFactor;
	float mStep = 1f;

	public Direction direction { get { return mStep < 0f ? Direction.Reverse : Direction.Forward; } }

	// Each frame moves the tween on by Time.deltaTime. At the end it takes the end value, disables
	// itself, then runs onFinished (a callback may play it again).
	protected void Update()
	{
		mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mStep;
		if ((mStep > 0f ? mFactor < 1f : mFactor > 0f))
		{
			Sample(mFactor);
			return;
		}
		mFactor = mStep < 0f ? 0f : 1f;
		Sample(mFactor);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	void Sample(float factor)
	{
		float val = factor;
		if (method == Method.EaseIn) val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - factor));
		else if (method == Method.EaseOut) val = Mathf.Sin(0.5f * Mathf.PI * factor);
		OnUpdate(val);
	}

	protected abstract void OnUpdate(float factor);

	// Plays on from where the tween stands (the first step is taken at once, as NGUI does).
	public void PlayForward() { Play(1f); }
	public void PlayReverse() { Play(-1f); }

	void Play(float step)
	{
		mStep = step;
		enabled = true;
		Update();
	}

	// Goes back to the start of the current direction and shows that value.
	public void ResetToBeginning()
	{
		mFactor = mStep < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

	public void AddOnFinished(EventDelegate del)
	{
		onFinished.Add(del);
	}

	// Gets or adds the tween on the object and plays it forward from the start.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mStep = 1f;
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		return comp;
	}
}

// Acts on the alpha of the object's widget.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		UIWidget w = go.GetComponent<UIWidget>();
		comp.from = w != null ? w.alpha : 1f;
		comp.to = alpha;
		return comp;
	}
}

// Acts on the height of the object's widget.
public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.height = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
	}
}
