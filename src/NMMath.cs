using System;
using UnityEngine;

/// <summary>
/// Interpolation, easing and colour helpers.
/// </summary>
public static class NMMath
{
	public static Color GetColorFromHex(int hex)
	{
		return new Color(((hex >> 16) & 0xFF) / 255.0f, ((hex >> 8) & 0xFF) / 255.0f, (hex & 0xFF) / 255.0f);
	}

	/// <summary>
	/// Reads "rrggbb" or "rrggbbaa", with or without a leading '#'.
	/// </summary>
	public static Color HexToColor(string hex)
	{
		hex = hex.TrimStart('#');
		Color color = GetColorFromHex(Convert.ToInt32(hex.Substring(0, 6), 16));
		if (hex.Length >= 8)
		{
			color.a = Convert.ToInt32(hex.Substring(6, 2), 16) / 255.0f;
		}
		return color;
	}

	/// <summary>
	/// Writes "rrggbbaa" after the prefix.
	/// </summary>
	public static string ColorToHex(Color color, string prefix)
	{
		return prefix + ToByte(color.r).ToString("x2") + ToByte(color.g).ToString("x2") + ToByte(color.b).ToString("x2") + ToByte(color.a).ToString("x2");
	}

	private static int ToByte(float f)
	{
		return Mathf.Clamp((int)Math.Round(f * 255.0f), 0, 255);
	}

	public static float Lerp(float from, float to, float t)
	{
		return from + (to - from) * t;
	}

	public static float Lerp_ease(float from, float to, float t, Func<float, float> ease)
	{
		return Lerp(from, to, ease(t));
	}

	public static float Lerp_clamp_ease(float from, float to, float t, Func<float, float> ease)
	{
		return Lerp(from, to, ease(Mathf.Clamp01(t)));
	}

	/// <summary>
	/// A bump: 0 at 0, 1 at the middle, 0 again at 1.
	/// </summary>
	public static float C_curve(float t)
	{
		return Mathf.Sin(Mathf.Clamp01(t) * Mathf.PI);
	}

	/// <summary>
	/// Moves value toward target by the given share of the distance, at most all of it.
	/// </summary>
	public static float Merge(float value, float target, float factor)
	{
		return value + (target - value) * Mathf.Clamp01(factor);
	}

	public static float EaseOutSine(float t)
	{
		return Mathf.Sin(t * Mathf.PI * 0.5f);
	}

	public static float EaseInSine(float t)
	{
		return 1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);
	}

	public static float calcSquaredDistance(float x1, float y1, float x2, float y2)
	{
		return (x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1);
	}
}

/// <summary>
/// Easing curves over 0..1 for NMMath's Lerp_ease.
/// </summary>
public static class EaseMethods
{
	public static float easeMethodLinear(float t)
	{
		return t;
	}

	public static float easeMethodOutBack(float t)
	{
		t -= 1.0f;
		return t * t * (2.70158f * t + 1.70158f) + 1.0f;
	}

	public static float easeMethodInBack(float t)
	{
		return t * t * (2.70158f * t - 1.70158f);
	}

	public static float easeMethodOutCubic(float t)
	{
		t -= 1.0f;
		return t * t * t + 1.0f;
	}

	public static float easeMethodInOutSine(float t)
	{
		return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1.0f);
	}
}
