/*
 * Steers a flying creature toward a world point one frame at a time. FlyTo turns the root's
 * horizontal heading toward the target, moves it forward at a fixed speed, banks it into the turn
 * and eases its height toward the target's. It then calls DoUpwardsMotion, which pulls the root
 * toward a fixed clearance above the terrain. Turn rate, banking and height correction all scale
 * with closeness within a 50-unit range, so far targets get slow turns and no vertical correction.
 * Apart from the smoothed bank value it keeps no state, so it must be called every frame.
 */
using UnityEngine;

public class AI_A_Fly : AI_Action
{
    public new Animation animation;
    public LayerMask terrainLayers;
    public Transform rootTransform;

    public string flyingAnimation = "Air-Idle";
    private float bank;
    public float flyingSpeed = 10f;
    public float minRotationSpeed = 0.5f;
    public float maxRotationSpeed = 2f;

    public void FlyTo(Vector3 flyingTarget)
    {
        float maxDistance = 50f;

        // cache
        Vector3 distToTarget = flyingTarget - rootTransform.position;

        Vector3 directionVector = Math.FlattenY(distToTarget);
        float distanceMagnitude = distToTarget.magnitude;

        // Closeness in the range 0 to 1: 0 at 50 units or more, 1 on top of the target; for
        // example, 25 units away gives 0.5.
        float distanceT = 1f - Mathf.Clamp(distanceMagnitude / maxDistance, 0f, 1f);

        // At 25 units this is 2 × 0.5 = 1; beyond 50 units it bottoms out at minRotationSpeed.
        float rotationSpeed = Mathf.Clamp(maxRotationSpeed * distanceT, minRotationSpeed, maxRotationSpeed);


        // rotation - turn towards the player at a certain speed
        // x, up/down axis
        Vector3 rotForward = Vector3.Slerp(rootTransform.forward,
                                           directionVector,
                                           Time.deltaTime * rotationSpeed);

        // The turn is applied before the forward step, so the step already uses the new heading.
        rootTransform.forward = rotForward;

        // translation - move towards the player at a certain speed
        // z, forward/backward
        rootTransform.position += rootTransform.forward * flyingSpeed * Time.deltaTime;

        // y, up/down axis - reach player hight
        Vector3 targetHightEquals = flyingTarget;
        targetHightEquals.y = rootTransform.position.y;

        // Positive when the target lies to the root's left, negative when it lies to the right.
        float angleZ = Vector3.Dot(directionVector.normalized, -rootTransform.right);

        // The blend rate is weighted by closeness, so the bank stops changing once the target is
        // 50 units or more away.
        bank = Mathf.Lerp(bank, 1f * angleZ, Time.deltaTime * 5 * distanceT);

        // bank to direction
        rootTransform.RotateAround(rootTransform.forward, bank);

        float heightDelta = flyingTarget.y - rootTransform.position.y;

        // Vertical closing is also weighted by closeness, so a distant target leaves the height
        // alone.
        rootTransform.position += new Vector3(0f, heightDelta, 0f) * Time.deltaTime * distanceT;

        //Move up if ground is too close
        DoUpwardsMotion();

        // Just in case some other logic wants to change the animation
        animation.Play(flyingAnimation);
    }

    private void DoUpwardsMotion()
    {
        float desiredHeightDifference = 8f;

        float raycastStartPosition = 10f;

        RaycastHit heightRaycast;
        // The ray starts 10 units above the root, so terrain up to that height above the flier
        // still counts as ground.
        if (Physics.Raycast(rootTransform.position + (Vector3.up * raycastStartPosition), -Vector3.up,
                            out heightRaycast, Mathf.Infinity, terrainLayers))
        {
            Vector3 desiredPosition = heightRaycast.point + (Vector3.up * desiredHeightDifference);

            float heightDifference = rootTransform.position.y - heightRaycast.point.y;

            // Both branches ease toward 8 units above the hit point, so the flier is pulled up
            // when lower and down when higher; rising is twice as fast as sinking.
            if (heightDifference < desiredHeightDifference)
            {
                float factor = desiredHeightDifference / heightDifference;
                factor *= factor;

                rootTransform.position = Vector3.Lerp(rootTransform.position, desiredPosition, Time.deltaTime);
            }
            else
            {
                rootTransform.position = Vector3.Lerp(rootTransform.position, desiredPosition, Time.deltaTime * 0.5f);
            }
        }
    }
}
