/*
 * Moves a character from two input axes, relative to a reference transform's flattened forward and
 * right, and applies accumulated gravity. The character turns toward its horizontal velocity. A
 * jump plays a prejump animation and only then adds upward velocity. Vertical velocity resets
 * whenever the controller reports ground contact, so gravity builds up only while airborne.
 */
using UnityEngine;
using System.Collections;

public class CharacterMovement : CharacterScript 
{
	private const float MOVE_THRESHOLD = 0.01f;

	public string horizontalInputAxis = "Horizontal";
	public string verticalInputAxis = "Vertical";
	public Transform referenceTransform;
	
	public float momentumMultiplier = 1f;
	public float gravityMultiplier = 1f;
	
	public float moveSpeed = 9f;
	public float rotationSpeed = 8f;
	
	public float inAirMoveSpeed = 1.0f;
	public float inAirRotationSpeed = 3f;
	
	public float jumpForce = 10f;
	public string jumpButton = "Jump";
	public string prejumpAnimation = "Jump pre";
	public string jumpUpAnimation = "Jump up";
	public string jumpDownAnimation = "Jump down";
	public string jumpLandAnimation = "Jump land";
	
	protected float actualRotationSpeed
	{
		// Turning is slower in the air. This uses raw contact rather than the grace-period flag.
		get { return character.ground.isGroundedRaw ? rotationSpeed : inAirRotationSpeed; }
	}
	
	private Vector2 inputVector;
	private Vector3 verticalVelocity;
	private bool prejumping;
	private VerticalDirection vertDir;
	
	private void Update()
	{
		if(character.ground.isGrounded && Input.GetButtonDown(jumpButton))
		{
			StartCoroutine(Prejump());
		}
		
		inputVector = new Vector2(Input.GetAxis(horizontalInputAxis), Input.GetAxis(verticalInputAxis));
		// Clamping to length 1 keeps diagonal input from going faster than moveSpeed.
		inputVector = Math.ClampVector(inputVector, 1);
		
		Vector3 refForward;
		Vector3 refRight;
		// Without a reference, input maps to world axes. With one, height is removed so that
		// looking up or down does not slow movement.
		if(referenceTransform == null)
		{
			refForward = Vector3.forward;
			refRight = Vector3.right;
		}
		else
		{
			refForward = Math.FlattenY(referenceTransform.forward).normalized;
			refRight = Math.FlattenY(referenceTransform.right).normalized;
		}
		
		Vector3 velocity = (inputVector.x * refRight + inputVector.y * refForward) * moveSpeed;
		verticalVelocity += Physics.gravity * gravityMultiplier * Time.deltaTime;
		velocity += verticalVelocity;
		
		character.controller.Move(velocity * Time.deltaTime);
		
		Vector3 flatVel = Math.FlattenY(velocity);
		// Tiny velocities are ignored so the facing does not jitter when the character is nearly
		// still.
		if(flatVel.sqrMagnitude > MOVE_THRESHOLD * MOVE_THRESHOLD)
		{
			// Each frame the slerp covers rotationSpeed times deltaTime of the remaining angle. At
			// 8 and 0.02 seconds, that is 16 percent.
			character.rootTransform.forward = Vector3.Slerp(character.rootTransform.forward, flatVel.normalized, actualRotationSpeed * Time.deltaTime);
		}
		
		if(character.ground.isGroundedRaw)
		{
			verticalVelocity = Vector3.zero;
		}
	}
	
	private IEnumerator Prejump()
	{
		// A prejump already under way ignores further jump presses.
		if(prejumping) yield break;
		prejumping = true;
		
		AnimationState anim = character.animations[prejumpAnimation];
		anim.wrapMode = WrapMode.ClampForever;
		anim.normalizedTime = 0;
		while(anim.normalizedTime < 1)
		{
			character.animations.Blend(prejumpAnimation, 0.7f);
			yield return null;
		}
		character.animations.Blend(prejumpAnimation, 0);

		// Upward velocity is added only after the animation completes, so the takeoff comes some
		// time after the button press.
		verticalVelocity += Vector3.up * jumpForce;
		prejumping = false;
	}
	
	private void CheckJumpAnimations()
	{
		if(character.ground.isGrounded)
		{
			if(vertDir == VerticalDirection.DOWN)
			{
				character.animations[jumpLandAnimation].normalizedTime = 0;
				character.animations.Blend(jumpLandAnimation, 0.7f);
			}
			character.animations.Blend(jumpUpAnimation, 0);
			character.animations.Blend(jumpDownAnimation, 0);
			vertDir = VerticalDirection.NONE;
		}
		else if(character.velocity.y > 0)
		{
			character.animations.Blend(jumpUpAnimation, 1);
			vertDir = VerticalDirection.UP;
		}
		else
		{
			character.animations.Blend(jumpDownAnimation, 1);
			vertDir = VerticalDirection.DOWN;
		}
	}
}
