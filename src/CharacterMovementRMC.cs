/*
 * Moves a character with root motion from an RMCComputer plus its own gravity and jump handling.
 * Each frame, Update reads input relative to the ActionAxis, blends the idle and running
 * animations and turns the root toward the input. It then adds gravity to either ground root
 * motion or air momentum and applies the sum in one CharacterController.Move. The Jump coroutine
 * shares prejumping, jumping, momentum and verticalVelocity with Update. For an externally managed
 * computer, Start initializes it, Update computes root motion before moving, and LateUpdate resets
 * its pelvis.
 */
using UnityEngine;

public class CharacterMovementRMC : CharacterScript
{
    /// <summary>
    /// Below this input length nothing turns; it is squared to compare against sqrMagnitude.
    /// </summary>
    private const float MOVE_THRESHOLD = 0.001f;
    
    // references
    public CharacterInput characterInput;

    // cached references
    private ActionAxis _actionAxis;
    public ActionAxis actionAxis
    {
        // Found once by tag and then reused from the cache.
        get { return _actionAxis ?? (_actionAxis = Hierarchy.GetComponentWithTag<ActionAxis>()); }
    }

    // controller
    public Combatant combatant;
    /// <summary>
    /// prejumping is true while the wind-up plays and jumping from wind-up until landing; Update
    /// uses both to choose ground or air movement.
    /// </summary>
    private bool prejumping, jumping;    
    private Vector2 inputVector;    

    // input    
    public string horizontalInputAxis = "Horizontal";
    public string verticalInputAxis = "Vertical";
    public string friendlyIdleAnimation = "IdleFriendly";
    public string hostileIdleAnimation = "IdleHostile";
    public string runningAnimation = "Running";
    public string jumpButton = "Jump";
    public string prejumpAnimation = "Jump pre";
    /// <summary>
    /// Blend weight between hostile and friendly idle, clamped to 0..1 every frame.
    /// </summary>
    public float hostileFrac = 0.5f;

    // movement tuning
    public float rotationSpeed = 8f;
    public float inAirRotationSpeed = 3;
    public float inAirMoveSpeed = 1f;
    /// <summary>
    /// Scales the horizontal speed captured when the jump button was pressed.
    /// </summary>
    public float momentumMultiplier = 1;
    public float gravityMultiplier = 1;
    public float jumpForce = 10f;

    // movement state
    private Vector3 verticalVelocity;
    /// <summary>
    /// Horizontal speed taken at the jump press and cleared on landing.
    /// </summary>
    private float momentum = 0f;

    // cached components
    private RMCComputer _computer;
    public RMCComputer computer
    {
        get
        {
            if (_computer == null)
            {
                _computer = GetComponentInChildren<RMCComputer>();
            }
            return _computer;
        }
    }

    // derived controller properties
    protected float actualRotationSpeed
    {
        // Full rotationSpeed on the ground, none while blocking, 30% while attacking (8 becomes
        // 2.4), and inAirRotationSpeed when airborne.
        get {
            float rotSpeed = 0;
            if (character.ground.isGroundedRaw)
            {
                rotSpeed = rotationSpeed;
                if (character.combat.isBlocking)
                {
                    rotSpeed *= 0f;
                } else if (character.combat.isAttacking)
                {
                    rotSpeed *= 0.3f;
                }
            } else
            {
                rotSpeed = inAirRotationSpeed;
            }
            return rotSpeed;
        }
    }

    // derived movement state properties
    public bool isJumping
    {
        get { return jumping; }
    }

    // unity calls
    void Start()
    {
        // An externally managed computer is initialized and stepped by this script instead of
        // running on its own.
        if (computer.isManagedExternally)
        {
            computer.Initialize();
        }
    }

    void Update()
    {
        Vector3 forwardVector = actionAxis.forward;
        Vector3 rightVector = actionAxis.right;

        // forward input
        inputVector = new Vector2(characterInput.GetAxis(horizontalInputAxis), characterInput.GetAxis(verticalInputAxis));

        // clamp movement to [-1, 1]
        inputVector = Math.ClampVector(inputVector, 1);

        // code for jumping - prejump
        if (characterInput.GetButtonDown(jumpButton) && !character.combat.isBlocking)
        {
            // Momentum is taken from the current horizontal velocity on every press; Jump itself
            // decides whether a jump starts.
            momentum = Math.FlattenY(character.velocity).magnitude;
            StartCoroutine(Jump());
        }

        // hostility
        hostileFrac = Mathf.Clamp01(hostileFrac);

        // update animation
        character.animations.Blend(friendlyIdleAnimation, 1 - hostileFrac);
        character.animations.Blend(hostileIdleAnimation, hostileFrac);
        // Running weight follows stick deflection, from 0 at rest to 1 at full input.
        character.animations.Blend(runningAnimation, inputVector.magnitude);

        // turn
        if (inputVector.sqrMagnitude >= MOVE_THRESHOLD * MOVE_THRESHOLD)
        {
            // Input x runs along the ActionAxis right and y along its forward.
            Vector3 targetDirection = inputVector.x * rightVector + inputVector.y * forwardVector;
            Transform tr = character.rootTransform;
            // The Slerp factor is speed times frame time, so at speed 8 and 60 fps the facing
            // moves about 13% of the way each frame.
            tr.forward = Vector3.Slerp(tr.forward, targetDirection.normalized, actualRotationSpeed * Time.deltaTime);
        }

        // apply root motion
        if (computer.isManagedExternally)
        {
            // Root motion is computed before deltaPosition is read further down.
            computer.ComputeRootMotion();
        }

        // vertical movement
        verticalVelocity += Physics.gravity * gravityMultiplier * Time.deltaTime;
        
        // Gravity accumulates in verticalVelocity until the raw grounded check after the move
        // zeroes it.
        Vector3 totalMove = verticalVelocity * Time.deltaTime;

        // move
        if (character.ground.isGrounded && !(jumping && !prejumping))
        {         
            // Ground movement also applies during the wind-up, because only the airborne phase
            // (jumping but not prejumping) switches to air movement. Root motion is added here
            // only when the computer does not already move the root transform.
            if (!computer.applyMotionToRootTransform)
            {
                totalMove += character.rootTransform.TransformDirection(computer.deltaPosition);
            }            
        } else
        {
            // In the air, momentum pushes along the current facing, and input adds only its
            // component along that facing.
            Vector3 momentumVector = momentum * momentumMultiplier * character.rootTransform.forward;

            // momentum            
            totalMove += momentumVector * Time.deltaTime;
            
            // movement in air
            totalMove += Vector3.Project(rightVector * inputVector.x + forwardVector * inputVector.y, character.rootTransform.forward) * inAirMoveSpeed * Time.deltaTime;
        }
                                
        // control
        character.controller.Move(totalMove);

        if (character.ground.isGroundedRaw)
        {
            // The reset comes after the move, so each grounded frame still pushes down by one
            // frame of gravity.
            verticalVelocity = Vector3.zero;
        }
    }

    void LateUpdate()
    {
        if (computer.isManagedExternally)
        {
            // Paired with ComputeRootMotion in Update; LateUpdate runs after every Update of the
            // frame.
            computer.ResetPelvisPosition();
        }
    }

    // ===================================
    //               COROUTINES
    // ===================================

    System.Collections.IEnumerator Jump()
    {
        // A press while already jumping, or while in the air, starts nothing.
        if (jumping || !character.ground.isGrounded)
        {
            yield break;
        }        

        prejumping = true;
        jumping = true;                

        AnimationState aState = character.animations[prejumpAnimation];
        // ClampForever lets normalizedTime rise past 1 instead of wrapping, so the wait loop can
        // end.
        aState.wrapMode = WrapMode.ClampForever;
        aState.normalizedTime = 0;

        while (aState.normalizedTime < 1)
        {
            character.animations.Blend(prejumpAnimation, 0.9f);
            yield return null;
        }

        character.animations.Blend(prejumpAnimation, 0);
        // The upward impulse is added once the wind-up animation finishes.
        verticalVelocity += Vector3.up * jumpForce;

        // One frame passes with the impulse before prejumping clears, so Update still uses ground
        // movement for that frame.
        yield return null;

        prejumping = false;

        // Landing is detected with the raw grounded flag.
        while (!character.ground.isGroundedRaw)
        {
            yield return null;
        }
        // The jump's momentum ends on landing, so a later fall without a jump is not pushed forward.
        momentum = 0;
        jumping = false;
    }
}
