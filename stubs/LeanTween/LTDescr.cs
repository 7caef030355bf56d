// Stand-in for LeanTween's LTDescr (one tween and its setters), see README.
using System;
using UnityEngine;

public class LTDescr
{
	internal GameObject target;
	internal bool useEstimatedTime;
	internal bool finished;
	Vector3 from;
	Vector3 to;
	float time;
	float passed;
	Action<Vector3> apply;
	LeanTweenType? ease;
	bool pingPong;
	bool back;
	int loops = 1;
	Action onComplete;

	internal LTDescr(GameObject target, Vector3 from, Vector3 to, float time, Action<Vector3> apply)
	{
		this.target = target;
		this.from = from;
		this.to = to;
		this.time = time;
		this.apply = apply;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		ease = easeType;
		return this;
	}

	public LTDescr setLoopClamp()
	{
		loops = -1;
		return this;
	}

	public LTDescr setLoopPingPong()
	{
		pingPong = true;
		loops = -1;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public LTDescr setRepeat(int repeat)
	{
		loops = repeat;
		return this;
	}

	public LTDescr setUseEstimatedTime(bool useEstimatedTime)
	{
		this.useEstimatedTime = useEstimatedTime;
		return this;
	}

	internal void Step(float deltaTime)
	{
		passed += deltaTime;
		float t = time > 0 ? Mathf.Min(passed / time, 1) : 1;
		float e = Ease(back ? 1 - t : t);
		// A punch's "to" is how far it punches out from the start, where it comes back to.
		apply(ease == LeanTweenType.punch ? from + e * to : from + e * (to - from));
		if (passed < time) return;
		passed = 0;
		if (pingPong) back = !back;
		if (loops < 0 || --loops > 0) return;
		finished = true;
		if (onComplete != null) onComplete();
	}

	float Ease(float t)
	{
		float u = 1 - t;
		switch (ease) {
		case LeanTweenType.easeInCubic: return t * t * t;
		case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * u * u;
		case LeanTweenType.easeInOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * u * u * u * u;
		case LeanTweenType.easeOutQuad: return 1 - u * u;
		case LeanTweenType.easeOutQuart: return 1 - u * u * u * u;
		case LeanTweenType.easeOutBounce: return Bounce(t);
		// Spring, shake and punch use this stub's own formulas. LeanTween takes shake and punch
		// from animation curves and computes spring with its own function, so their motion differs
		// in shape.
		case LeanTweenType.easeSpring: return 1 - (float)Math.Cos(t * Math.PI * 2.5) * u * u;
		case LeanTweenType.easeShake: return (float)Math.Sin(t * Math.PI * 6) * u;
		case LeanTweenType.punch: return (float)Math.Sin(t * Math.PI * 3) * u;
		default: return t;
		}
	}

	static float Bounce(float t)
	{
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
