// Stand-in for iTween (its punch-scale tween only), see README.
using System;
using System.Collections;
using UnityEngine;

// PunchScale shakes the target's scale by the "x", "y", "z" amounts, dying away over "time" seconds (default 1,
// scaled time), and leaves the scale as it was. The punch has its own curve, so "easeType" changes nothing.
public class iTween : MonoBehaviour
{
	Vector3 rest, amount;
	float duration, elapsed;
	bool running;

	// Pairs of name and value.
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void PunchScale(GameObject target, Hashtable args)
	{
		if (target == null) return;
		iTween tween = target.GetComponent<iTween>();
		if (tween == null) tween = target.AddComponent<iTween>();
		if (!tween.running) tween.rest = target.transform.localScale;
		tween.amount = new Vector3(Arg(args, "x", 0f), Arg(args, "y", 0f), Arg(args, "z", 0f));
		tween.duration = Arg(args, "time", 1f);
		tween.elapsed = 0f;
		tween.running = true;
	}

	static float Arg(Hashtable args, string name, float otherwise)
	{
		return args != null && args[name] != null ? Convert.ToSingle(args[name]) : otherwise;
	}

	void Update()
	{
		if (!running) return;
		elapsed += Time.deltaTime;
		float t = duration > 0f ? elapsed / duration : 1f;
		if (t >= 1f)
		{
			transform.localScale = rest;
			running = false;
			return;
		}
		transform.localScale = rest + amount * (float)(Math.Sin(t * Math.PI * 6.0) * (1.0 - t));
	}
}
