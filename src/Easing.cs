using UnityEngine;

/// <summary>
/// Easing curves for IxdeniaTween: each maps the elapsed fraction t (0..1) of a tween to the
/// fraction of the way covered (0 at t = 0, 1 at t = 1).
/// </summary>
public static class Easing
{
	/// <summary>
	/// Fast start, slowing to a stop.
	/// </summary>
	public static float quadOut(float t)
	{
		return 1f - (1f - t) * (1f - t);
	}

	/// <summary>
	/// Very fast start, a long slow finish.
	/// </summary>
	public static float expoOut(float t)
	{
		return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
	}

	/// <summary>
	/// Slow at both ends, fast in the middle.
	/// </summary>
	public static float expoInOut(float t)
	{
		if (t <= 0f || t >= 1f)
		{
			return Mathf.Clamp01(t);
		}
		return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
	}
}
