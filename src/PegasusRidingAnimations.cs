using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Represents the animations of players riding the Pegasus
/// 
/// Takes animations for a humanoid player on an idle pegasus and copies
/// them to the players on this pegasus
/// </summary>
public class PegasusRidingAnimations : MonoBehaviour
{
	private CharacterAnimationSets _animationReference;

	/// <summary>
	/// The animation set that we're getting our reference animations from (Should be pegasus grounded)
	/// </summary>
	/// <value>The animation reference.</value>
	public CharacterAnimationSets animationReference
	{
		get
		{
			if(_animationReference == null)
			{
				// The reference is found by the "Pegasus" tag and cached after the first non-null
				// result.
				_animationReference = Hierarchy.GetComponentWithTag<CharacterAnimationSets>("Pegasus");
			}
			
			return _animationReference;
		}
	}

	private Animation _animations;

	/// <summary>
	/// The animations on this character that we're putting our grounded animaitons on to
	/// </summary>
	/// <value>The animations to set.</value>
	public Animation animations
	{
		get
		{
			if(_animations == null)
			{
				_animations = GetComponentInChildren<Animation>();
			}
			
			return _animations;
		}
	}

	/// <summary>
	/// A list of StringTranslators (not a dictionary for serialization purposes)
	/// 
	/// original is the animation name in reference animationset
	/// 
	/// translation is name of animation in our character's animation set to have it copied to
	/// </summary>
	public StringTranslator[] dependentAnimations = new StringTranslator[0];

	/// <summary>
	/// True dictionary for sampling 
	/// 
	/// Key is the reference animation from grounded (animationReference)
	/// 
	/// Value is the one it's getting copied onto (animations)
	/// </summary>
	private Dictionary<AnimationState, AnimationState> anims = new Dictionary<AnimationState, AnimationState>();

	#region script

	private void Start()
	{
		Init();
	}

	/// <summary>
	/// Build our true dictionary for sampling
	/// </summary>
	private void Init()
	{
		anims.Clear();

		foreach(StringTranslator translate in dependentAnimations)
		{
			// Both names must exist. A repeated original throws on Add, because the dictionary is
			// keyed by the reference state.
			AnimationState oldState = animationReference[translate.original];
			AnimationState newState = animations[translate.translation];

			anims.Add(oldState, newState);
		}
	}

	private void Update()
	{
		// Runs every frame so the copied states stay in lockstep with the reference.
		Sample();
	}
	
	/// <summary>
	/// For every animation we want to dependently sample, copy time, speed and weight from the reference
	/// </summary>
	public void Sample()
	{
		foreach(var pair in anims)
		{
			AnimationState oldState = pair.Key;
			AnimationState newState = pair.Value;

			// dependent sampling
			newState.normalizedTime = oldState.normalizedTime;
			newState.normalizedSpeed = oldState.normalizedSpeed;

			// Blending with a fade of 0 applies the reference weight at once, so the copy's weight
			// mirrors the reference each frame.
			animations.Blend(newState.name, oldState.weight, 0.0f);
		}
	}
	#endregion
}
