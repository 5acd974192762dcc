// Stand-in for the third-party root-motion script the game bundled: the engine stand-in has no bone curves, so the
// motion comes from each playing clip's AnimationClip.averageSpeed, weighted as the legacy Animation blends its states.
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Works out how far the animations move the character's root this frame (deltaPosition, in the
/// root's local space) from the states of the Animation on this object or below it.
/// </summary>
public class RMCComputer : MonoBehaviour
{
	/// <summary>True when the character's mover calls ComputeRootMotion and ResetPelvisPosition itself; else this runs in LateUpdate.</summary>
	public bool isManagedExternally = true;

	/// <summary>Moves the root transform by the motion as well, instead of leaving it to the caller.</summary>
	public bool applyMotionToRootTransform = false;

	public Vector3 deltaPosition { get; private set; }

	Animation anim;

	public void Initialize()
	{
		anim = GetComponentInChildren<Animation>();
		deltaPosition = Vector3.zero;
	}

	/// <summary>
	/// Higher layers take their share of the weight first (their weights summed, at most the
	/// weight left); within a layer weights above 1 in total are normalised.
	/// </summary>
	public void ComputeRootMotion()
	{
		if (anim == null)
		{
			Initialize();
		}
		Vector3 velocity = Vector3.zero;
		float left = 1f;
		List<AnimationState> playing = anim == null ? new List<AnimationState>() : anim.Cast<AnimationState>().Where(s => s.enabled && s.weight > 0f).ToList();
		foreach (IGrouping<int, AnimationState> layer in playing.GroupBy(s => s.layer).OrderByDescending(g => g.Key))
		{
			float total = layer.Sum(s => s.weight);
			float share = Mathf.Min(total, 1f) * left;
			foreach (AnimationState s in layer)
			{
				velocity += s.clip.averageSpeed * s.speed * (s.weight / total) * share;
			}
			left -= share;
		}
		deltaPosition = velocity * Time.deltaTime;
		if (applyMotionToRootTransform)
		{
			transform.root.position += transform.root.TransformDirection(deltaPosition);
		}
	}

	/// <summary>
	/// Undoes the pelvis offset the motion left on the skeleton; the stand-in moves no bones, so
	/// there is none.
	/// </summary>
	public void ResetPelvisPosition()
	{
	}

	void LateUpdate()
	{
		if (!isManagedExternally)
		{
			ComputeRootMotion();
			ResetPelvisPosition();
		}
	}
}
