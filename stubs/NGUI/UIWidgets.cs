// Replacement for NGUI (not NGUI's code), written for this game from its callers: the widgets
// (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel) and UIRoot. They hold state and draw nothing.
using UnityEngine;

// Base of everything drawn: widgets and panels.
public abstract class UIRect : MonoBehaviour
{
	// The nearest UIRect on an ancestor (not on this object), null at the top.
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
			}
			return null;
		}
	}
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }

	// The widget's own alpha is its color's alpha.
	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }
}

public class UILabel : UIWidget
{
	[SerializeField] protected string mText = "";
	[SerializeField] protected int mFontSize = 16;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
}

public class UISprite : UIWidget
{
	[SerializeField] protected string mSpriteName = "";
	[SerializeField] protected float mFillAmount = 1f;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	// Part of the sprite shown (filled sprites), kept within 0..1.
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	[SerializeField] protected Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

// A panel: it groups the widgets under it.
public class UIPanel : UIRect
{
}

// The top of the UI: scales its transform so that manualHeight virtual pixels span 2 world units.
public class UIRoot : MonoBehaviour
{
	[SerializeField] protected int mManualWidth = 1280;
	[SerializeField] protected int mManualHeight = 720;
	[SerializeField] protected bool mFitWidth;

	public int manualWidth { get { return mManualWidth; } set { mManualWidth = value; UpdateScale(); } }
	public int manualHeight { get { return mManualHeight; } set { mManualHeight = value; UpdateScale(); } }
	public bool fitWidth { get { return mFitWidth; } set { mFitWidth = value; UpdateScale(); } }

	void Awake() { UpdateScale(); }
	void Update() { UpdateScale(); }

	void UpdateScale()
	{
		if (mManualHeight <= 0) return;
		float s = 2f / mManualHeight;
		transform.localScale = new Vector3(s, s, s);
	}
}
