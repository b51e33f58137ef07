// A replacement for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel, UIRoot, UIButton, UIInput, UIProgressBar, UIScrollBar, UIPlaySound, UIAtlas): they keep their state; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
	}

	public AnchorPoint topAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();

	// Anchors are kept as set; with nothing drawn there is no layout for them to refresh.
	public void ResetAnchors()
	{
	}
}

public class UIWidget : UIRect
{
	public enum Pivot
	{
		Right,
	}

	Color mColor = Color.white;
	int mWidth = 100;
	int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public int depth { get; set; }
	public Pivot pivot { get; set; }

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}

	// Marks the geometry for rebuilding; nothing is drawn here, so there is none.
	public void SetDirty()
	{
	}

	// Fits the widget's box collider, if it has one, to its size.
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) box.size = new Vector3(mWidth, mHeight, box.size.z);
	}
}

public class UILabel : UIWidget
{
	string mText = "";
	int mFontSize = 16;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
	public int defaultFontSize { get { return mFontSize; } }
	public NGUIText.Alignment alignment { get; set; }

	// A plain estimate: half the font size per character of the longest line, one font size per line.
	public Vector2 printedSize
	{
		get
		{
			if (mText.Length == 0) return Vector2.zero;
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
			return new Vector2(longest * mFontSize * 0.5f, lines.Length * mFontSize);
		}
	}
}

public class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	public string spriteName { get; set; }
	public UIAtlas atlas { get; set; }
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture { get; set; }
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : UIRect
{
	// The clip centre is the panel's origin moved by clipOffset; the clipping region is 960 high.
	public Vector2 clipOffset { get; set; }
	public float height { get { return 960f; } }
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		FixedSize,
	}

	public Scaling scalingStyle;
	public int manualHeight;
}

public class UIButton : MonoBehaviour
{
	bool mIsEnabled = true;

	// Disabling also switches off the button's collider, as NGUI does.
	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			mIsEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
		}
	}

	// The sprite shown in the normal state; the button's own sprite takes it at once.
	public string normalSprite
	{
		set
		{
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}
}

public class UIInput : MonoBehaviour
{
	string mValue = "";

	public string value { get { return mValue; } set { mValue = value ?? ""; } }
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIScrollBar : UIProgressBar
{
	public float barSize { get; set; }
}

// Plays no sound: there is no audio output here.
public class UIPlaySound : MonoBehaviour
{
	public float volume = 1f;
	public float pitch = 1f;

	public void Play()
	{
	}
}
