/*
 * Drives the pegasus flying animations from PegasusInput every frame. The Run coroutine, started
 * in Awake and never stopped, turns steering and throttle into left or right and slow or fast
 * weights, and turns vertical velocity from a VelocityTracker into up or down weights. Whatever
 * share of 1 is left goes to the idle clip. All seven clips are then blended on the
 * CharacterAnimationSets found in children, and each layer in syncLayers is synced.
 */
using UnityEngine;
using System.Collections;

public class PegasusMovementAnimation : MonoBehaviour
{
	public PegasusInput input;

	private CharacterAnimationSets _anim;
	public CharacterAnimationSets anim
	{
		get
		{
			if (_anim == null)
			{
				_anim = GetComponentInChildren<CharacterAnimationSets>();
			}

			return _anim;
		}
	}

	public float blendTime;
	public int[] syncLayers = new int[]{0};

	public WeightedAnimation defaultAnimation = new WeightedAnimation("Flying-Idle");

	public WeightedAnimation speedUpAnimation = new WeightedAnimation("Flying-Fast");
	public WeightedAnimation slowDownAnimation = new WeightedAnimation("Flying-Slow");

	public WeightedAnimation leftAnimation = new WeightedAnimation("Flying-Left");
	public WeightedAnimation rightAnimation = new WeightedAnimation("Flying-Right");

	public WeightedAnimation upAnimation = new WeightedAnimation("Flying-Up");
	public WeightedAnimation downAnimation = new WeightedAnimation("Flying-Down");

	public float verticalAnimationLimit = 3;
	public float turningAnimationLimit = 90;

	private void Awake()
	{
		StartCoroutine("Run");
	}

	private IEnumerator Run()
	{
		var t = transform;
		var veloTracker = new VelocityTracker(t);

		while (true)
		{
			var idle = 1.0f;

			// Clamping steering to [-1, 0] and multiplying by -maxWeight keeps the left weight
			// non-negative: steering -0.5 with maxWeight 1 gives left 0.5 and right 0.
			var left = Mathf.Clamp(input.steering, -1.0f, 0.0f) * -leftAnimation.maxWeight;
			idle -= left;
			var right = Mathf.Clamp(input.steering, 0.0f, 1.0f) * rightAnimation.maxWeight;
			idle -= right;

			var backward = Mathf.Clamp(input.throttle, -1.0f, 0.0f) * -slowDownAnimation.maxWeight;
			idle -= backward;
			var forward = Mathf.Clamp(input.throttle, 0.0f, 1.0f) * speedUpAnimation.maxWeight;
			idle -= forward;

			// Vertical speed is scaled by verticalAnimationLimit. With limit 3, rising at 1.5
			// units/s gives up 0.5, rising at 3 or faster gives up 1, and falling gives up 0 with
			// the same scale applied to down.
			var speed = veloTracker.velocity.y;
			var up = Mathf.Clamp(speed / verticalAnimationLimit, 0.0f, 1.0f);
			idle -= up;
			var down = -Mathf.Clamp(speed / verticalAnimationLimit, -1.0f, 0.0f);
			idle -= down;

			// The directional weights can sum past 1. Full steering plus full throttle gives idle
			// 1 - 1 - 1 = -1, which clamps to 0.
			idle = Mathf.Clamp01(idle);

			anim.Blend(leftAnimation.animation, left, blendTime);
			anim.Blend(rightAnimation.animation, right, blendTime);
			anim.Blend(speedUpAnimation.animation, forward, blendTime);
			anim.Blend(slowDownAnimation.animation, backward, blendTime);
			anim.Blend(upAnimation.animation, up, blendTime);
			anim.Blend(downAnimation.animation, down, blendTime);
			anim.Blend(defaultAnimation.animation, idle, blendTime);

			// Layers are synced after every blend for this frame has been set.
			foreach (var i in syncLayers)
			{
				anim.SyncLayer(i);
			}

			yield return null;
		}
	}

	[System.Serializable]
	public class WeightedAnimation
	{
		public string animation;

		/// <summary>
		/// maxWeight defaults to 1, so a clip's weight can reach the full input value.
		/// </summary>
		public WeightedAnimation(string animation) : this(animation, 1.0f) { }
		public float maxWeight = 1.0f;
		public WeightedAnimation(string animation, float maxWeight)
		{
			this.animation = animation;
			this.maxWeight = maxWeight;
		}
	}
}
