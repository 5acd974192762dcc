using UnityEngine;

/// <summary>
/// A curve that maps linear progress 0..1 to eased progress 0..1, starting at 0 and ending at 1.
/// One instance for each EasingType but none.
/// </summary>
public class EasingFunction
{
	/// <summary>
	/// Starts slowly and speeds up (t squared).
	/// </summary>
	public static readonly EasingFunction easeIn = new EasingFunction(t => t * t);

	/// <summary>
	/// Starts fast and slows down towards the end.
	/// </summary>
	public static readonly EasingFunction easeOut = new EasingFunction(t => t * (2f - t));

	/// <summary>
	/// Slow at both ends and fastest halfway (smoothstep).
	/// </summary>
	public static readonly EasingFunction easeInOut = new EasingFunction(t => t * t * (3f - 2f * t));

	/// <summary>
	/// A gentler easeInOut: halfway between it and linear progress.
	/// </summary>
	public static readonly EasingFunction easeInOutMild = new EasingFunction(t => (t + t * t * (3f - 2f * t)) * 0.5f);

	readonly System.Func<float, float> curve;

	EasingFunction(System.Func<float, float> curve)
	{
		this.curve = curve;
	}

	/// <summary>
	/// The eased value of t, which is clamped to 0..1 first.
	/// </summary>
	public float Ease(float t)
	{
		return curve(Mathf.Clamp01(t));
	}
}
