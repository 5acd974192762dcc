/*
 * Camera script that moves from an origin transform to a destination over its duration with a
 * smoothstep ease, optionally zooming the field of view. It looks at a target if one is set, and
 * otherwise uses the interpolated rotation. OnStartMoving applies any override transforms,
 * captures the start and end poses and starts PanToTarget, and OnStopMoving stops it. The
 * coroutine writes the current position, rotation and field of view, which the pose and
 * field-of-view getters read every frame.
 */
using UnityEngine;
using System.Collections;

public class CameraPanToTarget : TargetedCameraScript
{
    public Transform origin;
    public Transform destination;
    
    protected Vector3 startPosition, destPosition, currentPosition;
    protected Quaternion startRotation, destRotation, currentRotation;
    
    public bool forceWorldUp;
    
    public float startFov = 60f, destFov = 60f;
    public bool zoom;
    
    [HideInInspector]
	public bool panning;

    public Transform overrideStartPos;
    public Transform overrideEndPos;

    float currentFov;
    
    public override void OnStartMoving ()
    {
        if (overrideStartPos != null)
        {
            // Overrides move the origin and destination objects themselves, so the new poses
            // remain after the shot.
            origin.position = overrideStartPos.position;
            origin.rotation = overrideStartPos.rotation;
        }

        if (overrideEndPos != null && destination != null)
        {
            destination.position = overrideEndPos.position;
            destination.rotation = overrideEndPos.rotation;
        }

        base.OnStartMoving ();
        
        startPosition = origin.position;
        startRotation = origin.rotation;
        
        // Without a destination the camera holds at the origin.
        if (destination == null)
        {
            destPosition = startPosition;
            destRotation = startRotation;
        }
        else
        {
            destPosition = destination.position;
            destRotation = destination.rotation;
        }
        
        currentFov = startFov;
        currentPosition = startPosition;
        currentRotation = startRotation;
        

        // Started by name so that StopCoroutine with the same name in OnStopMoving can stop it.
        StartCoroutine("PanToTarget");
    }
    
    public override void OnStopMoving()
    {
        base.OnStopMoving();
        StopCoroutine("PanToTarget");
    }
    
    IEnumerator PanToTarget()
    {
        currentPosition = startPosition;
        currentRotation = startRotation;
        currentFov = startFov;
        
        if (destination != null)
        {
            var timer = new Timer(duration);

            while (timer)
            {
                // Re-read every frame, so a moving origin or destination is followed during the
                // pan.
                startPosition = origin.transform.position;
                startRotation = origin.transform.rotation;
                destPosition = destination.transform.position;
                destRotation = destination.transform.rotation;

                // Smoothstep is 3t²−2t³, so a progress of 0.25 gives 0.15625 and 0.5 gives 0.5.
                float ease = Mathf.SmoothStep(0f, 1f, timer.progress);

                currentPosition = Vector3.Lerp(startPosition, destPosition, ease);
                currentRotation = Quaternion.Lerp(startRotation, destRotation, ease);

                if (zoom)
                {
                    // Without zoom the field of view stays at startFov.
                    currentFov = Mathf.Lerp(startFov, destFov, ease);
                }

                yield return null;
            }
        }
        else
        {
            yield return null;
        }
    }
    
    public override void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 forward, ref Vector3 up)
    {
        pos = currentPosition;
        
        if (target != null)
        {
            forward = (target.position - currentPosition).normalized;
        }
        else
        {
            forward = currentRotation * Vector3.forward;
        }
        
        // Up is always world up.
        up = Vector3.up;
    }
    
    public override void GetFieldOfView(ref float fov)
    {
        fov = currentFov;
    }
}
