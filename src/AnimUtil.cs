using UnityEngine;

/// <summary>
/// Range mapping and the blends named by BlendMethod. The blends clamp t to 0..1, so each ends
/// exactly on its target; RangeConvert does not clamp.
/// </summary>
public static class AnimUtil
{
	/// <summary>
	/// Maps value from inMin..inMax onto outMin..outMax, linearly and unclamped; e.g. 0..10 to
	/// 0..1 gives 1.5 for 15.
	/// </summary>
	public static float RangeConvert(float inMin, float inMax, float outMin, float outMax, float value)
	{
		return outMin + (value - inMin) * (outMax - outMin) / (inMax - inMin);
	}

	/// <summary>
	/// Starts slowly and speeds up (a quarter sine).
	/// </summary>
	public static float EaseIn(float from, float to, float t)
	{
		t = Mathf.Clamp01(t);
		return from + (to - from) * (1.0f - Mathf.Cos(t * Mathf.PI * 0.5f));
	}

	/// <summary>
	/// Starts fast and slows down (a quarter sine).
	/// </summary>
	public static float EaseOut(float from, float to, float t)
	{
		t = Mathf.Clamp01(t);
		return from + (to - from) * Mathf.Sin(t * Mathf.PI * 0.5f);
	}

	/// <summary>
	/// Starts fast and slows down to a stop (quadratic).
	/// </summary>
	public static float Deceleration(float from, float to, float t)
	{
		t = Mathf.Clamp01(t);
		return from + (to - from) * t * (2.0f - t);
	}
}
