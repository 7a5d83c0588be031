// Stand-in for iTween: MoveTo along x and ShakePosition, played over the frames.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from;
	Vector3 to;
	Vector3 amount;
	bool shake;
	bool local;
	float begin;
	float time;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>Moves the object to "x" over "time" seconds (at once for 0), locally when "islocal".</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
		float time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		Vector3 from = local ? target.transform.localPosition : target.transform.position;
		Vector3 to = from;
		// Only x is read; y, z and a position argument, which iTween accepts, are ignored.
		if (args.ContainsKey("x")) to.x = Convert.ToSingle(args["x"]);
		foreach (Component old in target.components) if (old is iTween move && !move.shake) Destroy(move);
		if (time <= 0) { Place(target, local, to); return; }
		Begin(target, time, local, from, to, false, Vector3.zero);
	}

	/// <summary>Shakes the object by up to amount, less and less, then puts it back.</summary>
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Vector3 origin = target.transform.localPosition;
		Begin(target, time, true, origin, origin, true, amount);
	}

	static void Begin(GameObject target, float time, bool local, Vector3 from, Vector3 to, bool shake, Vector3 amount)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.begin = Time.time;
		tween.time = time;
		tween.local = local;
		tween.from = from;
		tween.to = to;
		tween.shake = shake;
		tween.amount = amount;
	}

	static void Place(GameObject target, bool local, Vector3 pos)
	{
		if (local) target.transform.localPosition = pos;
		else target.transform.position = pos;
	}

	void Update()
	{
		float t = Mathf.Clamp01((Time.time - begin) / time);
		if (shake)
		{
			float left = 1 - t;
			Vector3 jolt = new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z));
			Place(gameObject, local, t >= 1 ? to : to + jolt * left);
		}
		else
		{
			// Moves at an even pace, where iTween's default easeOutExpo slows toward the end.
			Place(gameObject, local, from + (to - from) * t);
		}
		if (t >= 1) Destroy(this);
	}
}
