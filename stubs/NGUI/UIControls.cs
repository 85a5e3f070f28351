// Replacement for NGUI (not NGUI's code), written for this game from its callers: UIButton, UISlider,
// UIGrid, UIEventListener (taps reach it as OnClick/OnPress messages, as NGUI's UICamera sends them)
// and NGUITools.AddChild.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	[SerializeField] protected string mNormalSprite;

	// A button takes taps while it is enabled and its collider is on; disabling it turns the collider off.
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			else enabled = value;
		}
	}

	// The sprite shown in the normal state: the UISprite on the button's own object.
	public string normalSprite
	{
		get
		{
			if (mNormalSprite == null)
			{
				UISprite s = GetComponent<UISprite>();
				if (s != null) return s.spriteName;
			}
			return mNormalSprite;
		}
		set
		{
			mNormalSprite = value;
			UISprite s = GetComponent<UISprite>();
			if (s != null) s.spriteName = value;
		}
	}
}

public class UISlider : MonoBehaviour
{
	[SerializeField] protected float mValue = 1f;

	/// <summary>
	/// This stub only stores the clamped value; NGUI's slider also redraws its foreground and fires
	/// onChange.
	/// </summary>
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

// Lays its active children out in rows of maxPerLine cells (0 = a single row), left to right, top to bottom.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	// Puts trans under the grid and lays the grid out again.
	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		trans.parent = transform;
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (t != null && t.gameObject.activeSelf) list.Add(t);
		}
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = new Vector3(cellWidth * x, 0f - cellHeight * y, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	// The listener on go, added if there is none.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public static class NGUITools
{
	// A copy of prefab under parent, at the parent's origin, unrotated, unscaled, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (go == null || parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}
}
