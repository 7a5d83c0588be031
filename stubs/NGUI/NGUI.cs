// Stand-in for the NGUI widgets that the panels use: labels, filled sprites, clipped panels and position tweens.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UIFilledSprite : MonoBehaviour
{
	float fill = 1f;
	/// <summary>Kept within 0..1, as NGUI does.</summary>
	public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public Method method;
	public float duration = 1f;
	public GameObject eventReceiver;
	protected float begin;

	// How far along the tween is, 0..1, shaped by its method.
	protected float Factor()
	{
		float t = duration <= 0 ? 1 : Mathf.Clamp01((Time.time - begin) / duration);
		if (method == Method.EaseIn) return t * t;
		if (method == Method.EaseOut) return t * (2 - t);
		if (method == Method.EaseInOut) return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
		return t;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	/// <summary>Moves the object's localPosition from where it is to pos over the duration.</summary>
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		tween.from = go.transform.localPosition;
		tween.to = pos;
		tween.duration = duration;
		tween.begin = Time.time;
		tween.enabled = true;
		return tween;
	}

	void Update()
	{
		float f = Factor();
		transform.localPosition = from + (to - from) * f;
		if (f >= 1) enabled = false;
	}
}
