/*
 * Moves the transform one step per DoMove call along the current line. The speed depends on how
 * the line's direction compares with the facing, and each step is then snapped onto the ground.
 */
using UnityEngine;

public class AI_A_TravelTransform : AI_A_Travel
{
    public AI_A_FocusOn focusOn;

    public float moveSpeed = 4f;
    public float backwardMoveSpeed = 3f;

    public bool randomizeMoveSpeed = false;
    public float minimumMoveFactor = 0.9f;
    public float maximumMoveFactor = 1.1f;

    private float actualMoveSpeed;

    private AI_A_Grounding _grounding;
    private AI_A_Grounding grounding
    {
        get
        {
            if (_grounding == null)
            {
                _grounding = GetComponent<AI_A_Grounding>();
            }
            return _grounding;
        }
    }

    void Start()
    {
        if (randomizeMoveSpeed)
        {
            float randomFactor = Random.Range(minimumMoveFactor, maximumMoveFactor);

            // Both speeds share one factor; for example, 1.05 gives 4.2 forward and 3.15 backward.
            moveSpeed *= randomFactor;
            backwardMoveSpeed *= randomFactor;
        }
    }

    protected override void DoMove()
    {
        Vector3 moveDirection = Math.FlattenY(currentLine.destination - currentLine.origin).normalized;

        float angle = Vector3.Dot(moveDirection, trans.forward);

        float angleT = (angle + 1f) / 2f;
        // Facing along the line gives moveSpeed, facing away gives backwardMoveSpeed, and facing
        // sideways gives their midpoint, 3.5 with the defaults.
        float actualMoveSpeedGoal = Mathf.Lerp(backwardMoveSpeed, moveSpeed, angleT);

        // Smoothed and starting from zero, so the first steps are slow while the speed builds up.
        actualMoveSpeed = Mathf.Lerp(actualMoveSpeed, actualMoveSpeedGoal, Time.deltaTime * 10f);

        Vector3 directedMovement = moveDirection * actualMoveSpeed * Time.deltaTime;

        Vector3 distToLineCorner = Math.FlattenY(currentLine.destination - navigationEntity.position);

        // Clamps the step to the remaining flat distance so it never passes the line's end.
        if (distToLineCorner.sqrMagnitude < directedMovement.sqrMagnitude)
        {
            directedMovement = distToLineCorner;
        }

        navigationEntity.connectedTransform.position += directedMovement;

        grounding.Ground();
    }
}
