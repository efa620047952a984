/*
 * GetCurve clamps the factor, then picks one formula per curve. Pow, BounceOut and ElasticOut are
 * shared helpers. The In forms mirror an Out curve as 1 - f(1 - t). The InOut forms run each half
 * at double speed and squeeze it into half the output range. Curves missing from the switch return
 * t unchanged.
 */
using UnityEngine;

/// <summary>
/// Easing curves: maps a factor 0..1 to the curve value (0 at the start, 1 at the end; elastic and
/// back curves overshoot). The Back forms of Linear and Bounce go out and return to 0.
/// </summary>
public static class ZUIEasing
{
	public static float GetCurve(float t, ZUICurve tCurve)
	{
		// Factors outside 0..1 give the end values, so t = 1.3 is evaluated as 1.
		t = Mathf.Clamp01(t);
		switch (tCurve)
		{
			case ZUICurve.Linear: return t;
			// Rises to 1 at t = 0.5, then falls back: t = 0.75 gives 0.5.
			case ZUICurve.LinearBack: return (t < 0.5f) ? t * 2.0f : (1.0f - t) * 2.0f;
			case ZUICurve.EaseIn: return t * t;
			case ZUICurve.EaseOut: return t * (2.0f - t);
			// Smoothstep: t = 0.25 gives 0.0625 * 2.5 = 0.15625.
			case ZUICurve.EaseInOut: return t * t * (3.0f - 2.0f * t);
			case ZUICurve.BounceIn: return 1.0f - BounceOut(1.0f - t);
			// The same 0 to 1 to 0 triangle as LinearBack is fed into the BounceIn formula.
			case ZUICurve.BounceInBack: return 1.0f - BounceOut(1.0f - ((t < 0.5f) ? t * 2.0f : (1.0f - t) * 2.0f));
			case ZUICurve.BounceOut: return BounceOut(t);
			case ZUICurve.BounceOutBack: return BounceOut((t < 0.5f) ? t * 2.0f : (1.0f - t) * 2.0f);
			case ZUICurve.EaseInQuad: return t * t;
			case ZUICurve.EaseOutQuad: return t * (2.0f - t);
			// Both halves meet at t = 0.5: 2 * 0.25 = 0.5 and 1 - 2 * 0.25 = 0.5.
			case ZUICurve.EaseInOutQuad: return (t < 0.5f) ? 2.0f * t * t : 1.0f - 2.0f * (1.0f - t) * (1.0f - t);
			case ZUICurve.EaseInCubic: return t * t * t;
			case ZUICurve.EaseOutCubic: return 1.0f - Pow(1.0f - t, 3);
			case ZUICurve.EaseInOutCubic: return (t < 0.5f) ? 4.0f * t * t * t : 1.0f - 4.0f * Pow(1.0f - t, 3);
			case ZUICurve.EaseInQuart: return Pow(t, 4);
			case ZUICurve.EaseOutQuart: return 1.0f - Pow(1.0f - t, 4);
			case ZUICurve.EaseInOutQuart: return (t < 0.5f) ? 8.0f * Pow(t, 4) : 1.0f - 8.0f * Pow(1.0f - t, 4);
			case ZUICurve.EaseInQuint: return Pow(t, 5);
			case ZUICurve.EaseOutQuint: return 1.0f - Pow(1.0f - t, 5);
			case ZUICurve.EaseInOutQuint: return (t < 0.5f) ? 16.0f * Pow(t, 5) : 1.0f - 16.0f * Pow(1.0f - t, 5);
			case ZUICurve.EaseInSine: return 1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);
			case ZUICurve.EaseOutSine: return Mathf.Sin(t * Mathf.PI * 0.5f);
			case ZUICurve.EaseInOutSine: return 0.5f * (1.0f - Mathf.Cos(t * Mathf.PI));
			// Without the guard, t = 0 would give 2^-10, about 0.001, instead of exactly 0.
			case ZUICurve.EaseInExpo: return (t <= 0.0f) ? 0.0f : Mathf.Pow(2.0f, 10.0f * (t - 1.0f));
			case ZUICurve.EaseOutExpo: return (t >= 1.0f) ? 1.0f : 1.0f - Mathf.Pow(2.0f, -10.0f * t);
			case ZUICurve.EaseInOutExpo:
				// The ends are returned as they are because each half's formula misses its end by
				// about 0.0005.
				if (t <= 0.0f || t >= 1.0f) return t;
				return (t < 0.5f) ? 0.5f * Mathf.Pow(2.0f, 20.0f * t - 10.0f) : 1.0f - 0.5f * Mathf.Pow(2.0f, -20.0f * t + 10.0f);
			case ZUICurve.EaseInCirc: return 1.0f - Mathf.Sqrt(1.0f - t * t);
			case ZUICurve.EaseOutCirc: return Mathf.Sqrt(1.0f - (t - 1.0f) * (t - 1.0f));
			case ZUICurve.EaseInOutCirc:
				return (t < 0.5f) ? 0.5f * (1.0f - Mathf.Sqrt(1.0f - 4.0f * t * t)) : 0.5f * (Mathf.Sqrt(1.0f - Pow(-2.0f * t + 2.0f, 2)) + 1.0f);
			case ZUICurve.EaseInElastic: return 1.0f - ElasticOut(1.0f - t);
			case ZUICurve.EaseOutElastic: return ElasticOut(t);
			case ZUICurve.EaseInOutElastic: return (t < 0.5f) ? 0.5f * (1.0f - ElasticOut(1.0f - 2.0f * t)) : 0.5f * (1.0f + ElasticOut(2.0f * t - 1.0f));
			// 2.70158 is 1.70158 + 1. The curve dips below 0 early and reaches 1 * (2.70158 -
			// 1.70158) = 1 at t = 1.
			case ZUICurve.EaseInBack: return t * t * (2.70158f * t - 1.70158f);
			case ZUICurve.EaseOutBack: { float u = t - 1.0f; return 1.0f + u * u * (2.70158f * u + 1.70158f); }
			case ZUICurve.EaseInOutBack:
				{
					// The overshoot constant is enlarged for the in-out form.
					const float c = 1.70158f * 1.525f;
					if (t < 0.5f) return 0.5f * (4.0f * t * t * ((c + 1.0f) * 2.0f * t - c));
					float u = 2.0f * t - 2.0f;
					return 0.5f * (u * u * ((c + 1.0f) * u + c) + 2.0f);
				}
			case ZUICurve.EaseInBounce: return 1.0f - BounceOut(1.0f - t);
			case ZUICurve.EaseOutBounce: return BounceOut(t);
			case ZUICurve.EaseInOutBounce: return (t < 0.5f) ? 0.5f * (1.0f - BounceOut(1.0f - 2.0f * t)) : 0.5f * (1.0f + BounceOut(2.0f * t - 1.0f));
		}
		// Any curve not handled above falls back to linear.
		return t;
	}

	private static float Pow(float t, int n)
	{
		float r = 1.0f;
		// Multiplies n copies of t, so n = 0 gives 1.
		for (int i = 0; i < n; i++) r *= t;
		return r;
	}

	private static float BounceOut(float t)
	{
		// The curve is four parabolas split at 1/2.75, 2/2.75 and 2.5/2.75. Because 7.5625 is 2.75
		// squared, the first arc reaches 1 at t = 1/2.75.
		if (t < 1.0f / 2.75f) return 7.5625f * t * t;
		if (t < 2.0f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		// At t = 1 this leaves 0.125/2.75, so the last arc gives 0.015625 + 0.984375 = 1.
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	private static float ElasticOut(float t)
	{
		// The ends are returned as they are so the curve starts at exactly 0 and ends at exactly
		// 1.
		if (t <= 0.0f || t >= 1.0f) return t;
		return Mathf.Pow(2.0f, -10.0f * t) * Mathf.Sin((t * 10.0f - 0.75f) * (2.0f * Mathf.PI / 3.0f)) + 1.0f;
	}
}
