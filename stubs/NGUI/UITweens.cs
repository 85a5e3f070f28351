// Replacement for NGUI (not NGUI's code), written for this game from its callers: TweenPosition and
// TweenScale, which move a transform's local position / scale from `from` to `to` over `duration`
// seconds of game time while they are enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	// plays once and disables itself at the end
	public float duration = 1f;

	float mFactor;      // 0 = at from, 1 = at to
	int mDirection = 1; // +1 forward, -1 reverse

	public void PlayForward() { Play(1); }
	public void PlayReverse() { Play(-1); }

	void Play(int direction)
	{
		mDirection = direction;
		enabled = true;
	}

	// Protected so that the engine's by-name message lookup finds it on the derived classes too.
	protected void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor += step * mDirection;
		bool finished = false;
		if ((mDirection > 0 && mFactor >= 1f) || (mDirection < 0 && mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			finished = true;
		}
		Sample(mFactor);
		if (finished) enabled = false;
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}
