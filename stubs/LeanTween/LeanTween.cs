// Stand-in for LeanTween's LeanTween (the tween calls and the hidden object that runs them each frame), see README.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
	static List<LTDescr> tweens = new List<LTDescr>();
	static LeanTween driver;
	float lastRealtime;

	public static void cancel(GameObject gameObject)
	{
		// Cancelled tweens stop where they are, without their onComplete.
		foreach (LTDescr tween in tweens) {
			if ((object)tween.target == gameObject) tween.finished = true;
		}
		tweens.RemoveAll(tween => tween.finished);
	}

	public static bool isTweening(GameObject gameObject)
	{
		return tweens.Exists(tween => (object)tween.target == gameObject && !tween.finished);
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, t.position, to, time, v => t.position = v);
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, t.localPosition, to, time, v => t.localPosition = v);
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		return MoveAlong(gameObject, true, false, to, time);
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		return MoveAlong(gameObject, true, true, to, time);
	}

	public static LTDescr moveX(GameObject gameObject, float to, float time)
	{
		return MoveAlong(gameObject, false, false, to, time);
	}

	public static LTDescr moveY(GameObject gameObject, float to, float time)
	{
		return MoveAlong(gameObject, false, true, to, time);
	}

	public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
	{
		Transform t = gameObject.transform;
		float turned = 0;
		return Add(gameObject, Vector3.zero, new Vector3(add, 0, 0), time, v => { t.Rotate(axis, v.x - turned); turned = v.x; });
	}

	public static LTDescr rotateZ(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		Vector3 right = t.localRotation * new Vector3(1, 0, 0);
		float from = Mathf.Atan2(right.y, right.x) * Mathf.Rad2Deg;
		if (from < 0) from += 360;
		return Add(gameObject, new Vector3(from, 0, 0), new Vector3(to, 0, 0), time, v => t.localRotation = Quaternion.Euler(0, 0, v.x));
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, t.localScale, to, time, v => t.localScale = v);
	}

	// One axis of the position (local or world) is carried in x of the tween's value.
	static LTDescr MoveAlong(GameObject gameObject, bool local, bool y, float to, float time)
	{
		Transform t = gameObject.transform;
		Vector3 start = local ? t.localPosition : t.position;
		return Add(gameObject, new Vector3(y ? start.y : start.x, 0, 0), new Vector3(to, 0, 0), time, v => {
			Vector3 p = local ? t.localPosition : t.position;
			if (y) p.y = v.x; else p.x = v.x;
			if (local) t.localPosition = p; else t.position = p;
		});
	}

	static LTDescr Add(GameObject gameObject, Vector3 from, Vector3 to, float time, Action<Vector3> apply)
	{
		if (driver == null) {
			GameObject go = new GameObject("~LeanTween");
			DontDestroyOnLoad(go);
			driver = go.AddComponent<LeanTween>();
			driver.lastRealtime = Time.realtimeSinceStartup;
			tweens.Clear();
		}
		LTDescr tween = new LTDescr(gameObject, from, to, time, apply);
		// Tweens go into a list that grows without bound, unlike LeanTween, which keeps a fixed
		// number of tween slots set when it starts up.
		tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		float realtime = Time.realtimeSinceStartup - lastRealtime;
		lastRealtime = Time.realtimeSinceStartup;
		// onComplete may cancel or start tweens, so this runs over a copy.
		foreach (LTDescr tween in tweens.ToArray()) {
			if (tween.finished) continue;
			if (tween.target == null) tween.finished = true;
			else tween.Step(tween.useEstimatedTime ? realtime : Time.deltaTime);
		}
		tweens.RemoveAll(tween => tween.finished);
	}
}
