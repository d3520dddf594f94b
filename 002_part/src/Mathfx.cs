using UnityEngine;

public static class Mathfx {
	/// <summary>
	/// Ease-out that overshoots end and settles back on it: start at 0, exactly end at 1.
	/// </summary>
	public static float Berp(float start, float end, float value) {
		value = Mathf.Clamp01(value);
		if (value == 1f) return end;
		float f = 1f - Mathf.Cos(value * Mathf.PI * 2.5f) * Mathf.Pow(1f - value, 3f);
		return start + (end - start) * f;
	}

	/// <summary>
	/// Sine ease-out from start to end.
	/// </summary>
	public static float Sinerp(float start, float end, float value) {
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}

	/// <summary>
	/// True when val is within range of about.
	/// </summary>
	public static bool Approx(float val, float about, float range) {
		return Mathf.Abs(val - about) < range;
	}
}
