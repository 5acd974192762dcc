using UnityEngine;
using System.Collections;

/// <summary>
/// A countdown started on construction. The default value counts as expired, so a timer field
/// that was never set reads as done.
/// </summary>
public struct Timer
{
	readonly float startTime;
	readonly float duration;
	readonly bool realTime;

	/// <summary>
	/// Runs on scaled game time (Time.time), so it stops while the game is paused.
	/// </summary>
	public Timer(float duration)
		: this(duration, false)
	{
	}

	/// <summary>
	/// With realTime set it runs on Time.realtimeSinceStartup and ignores Time.timeScale.
	/// </summary>
	public Timer(float duration, bool realTime)
	{
		this.duration = duration;
		this.realTime = realTime;
		this.startTime = realTime ? Time.realtimeSinceStartup : Time.time;
	}

	/// <summary>
	/// Seconds elapsed since construction, unclamped.
	/// </summary>
	public float time
	{
		get { return (realTime ? Time.realtimeSinceStartup : Time.time) - startTime; }
	}

	public bool expired
	{
		get { return time >= duration; }
	}

	/// <summary>
	/// Elapsed fraction of the duration in 0..1; 1 when the duration is 0 or less.
	/// </summary>
	public float progress
	{
		get
		{
			if (duration <= 0f)
			{
				return 1f;
			}
			return Mathf.Clamp01(time / duration);
		}
	}

	/// <summary>
	/// True while the timer is running, so it can drive a loop: while(timer) { ... }.
	/// </summary>
	public static implicit operator bool(Timer timer)
	{
		return !timer.expired;
	}

	/// <summary>
	/// A coroutine, run on the shared host, that ends once the timer has expired.
	/// </summary>
	public Coroutine Wait()
	{
		return Coroutines.Run(WaitUntilExpired(this));
	}

	static IEnumerator WaitUntilExpired(Timer timer)
	{
		while (timer)
		{
			yield return null;
		}
	}
}
