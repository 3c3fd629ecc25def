// Stands in for NGUI's widgets, tweens, grid and event listener, as far as the game's scripts call them.
using System.Collections.Generic;
using UnityEngine;

// A drawn element: its tint and its draw order among the others.
public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public int depth = 0;
}

// A text widget; the text may carry NGUI colour markup, kept as given.
public class UILabel : UIWidget {
	public enum Effect { None, Outline }

	public string text = "";
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = new Vector2(1f, 1f);
	public int lineWidth = 0;
}

// A sprite from an atlas, named; fillAmount (0..1) is how much of it is drawn.
public class UISprite : UIWidget {
	public string spriteName = "";
	float mFillAmount = 1f;

	public float fillAmount {
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

// A panel: alpha fades every widget under it (the game lets it go below 0 while fading out).
public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
}

// A button: the game only keeps it to reach its transform; clicks go through UIEventListener.
public class UIButton : MonoBehaviour {
}

// A slider bar; scrollValue is the thumb's place, 0..1.
public class UIScrollBar : MonoBehaviour {
	float mScroll = 0f;

	public float scrollValue {
		get { return mScroll; }
		set { mScroll = Mathf.Clamp01(value); }
	}
}

// Lays its children out in rows of cells; setting repositionNow does it at the next Update.
public class UIGrid : MonoBehaviour {
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;
	public bool hideInactive = true;
	public bool repositionNow = false;

	void Update(){
		if (repositionNow){
			repositionNow = false;
			reposition();
		}
	}

	// Children in order (by name when sorted), each put at its cell; z is kept.
	void reposition(){
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i){
			Transform t = transform.GetChild(i);
			if (hideInactive && !t.gameObject.activeSelf) continue;
			list.Add(t);
		}
		if (sorted) list.Sort(delegate(Transform a, Transform b){ return string.CompareOrdinal(a.name, b.name); });
		int x = 0, y = 0;
		foreach (Transform t in list){
			float z = t.localPosition.z;
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
			if (++x >= maxPerLine && maxPerLine > 0){
				x = 0;
				++y;
			}
		}
	}
}

// Hands NGUI's messages on to delegates; a tap arrives as the "OnClick" message that NGUI's camera sends.
public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick(){
		if (onClick != null) onClick(gameObject);
	}

	// The listener on go, added if it has none.
	public static UIEventListener Get(GameObject go){
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

// Plays from its from value to its to value over duration, after delay, while enabled.
// It stops at the end and turns itself off.
// Turning it off and on again (or its object) plays it again from the start, delay included.
public abstract class UITweener : MonoBehaviour {
	public float delay = 0f;
	public float duration = 1f;

	bool mPlaying = false;
	int mLastFrame = -10;
	float mDelayLeft;
	float mElapsed;

	void OnEnable(){
		mPlaying = false;
	}

	void Update(){
		// Not updated last frame: it was off, so it starts over.
		if (!mPlaying || mLastFrame < Time.frameCount - 1){
			mPlaying = true;
			mDelayLeft = delay;
			mElapsed = 0f;
		}
		mLastFrame = Time.frameCount;
		// NGUI's tweens ignore the time scale (ignoreTimeScale is on by default), delay included
		float dt = Time.unscaledDeltaTime;
		if (mDelayLeft > 0f){
			mDelayLeft -= dt;
			if (mDelayLeft > 0f) return;
			dt = -mDelayLeft;
			mDelayLeft = 0f;
		}
		mElapsed += dt;
		float f = (duration > 0f) ? mElapsed / duration : 1f;
		if (f >= 1f){
			OnUpdate(1f);
			mPlaying = false;
			enabled = false;
			return;
		}
		OnUpdate(f);
	}

	// Puts the tweened value at factor (0 = from, 1 = to).
	protected abstract void OnUpdate(float factor);
}

// Tweens the object's localScale.
public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor){
		transform.localScale = from + (to - from) * factor;
	}
}

// Tweens the object's localPosition.
public class TweenPosition : UITweener {
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	protected override void OnUpdate(float factor){
		transform.localPosition = from + (to - from) * factor;
	}
}

public static class NGUITools {
	// A random int from min to max, both included.
	public static int RandomRange(int min, int max){
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}
}
