/*
 * Serializable settings for one shot of a CameraPanSequence: the script, the layer, the cut type
 * and timings, and the events that fire on a skip.
 */
using UnityEngine;
using System;

[Serializable]
public class CameraShot
{
    public TargetedCameraScript cameraScript;
    public int layer = 4;
    public CameraCutType cutType = CameraCutType.hardcut;
	public EasingType easingType;
    public float cutDuration = 0.5f;
    public float shotDuration = 2.0f;
    public bool keepFollowingTarget = true;
    public TriggeredEvent[] eventsOnSkip;

    public void OnSkip()
    {
        foreach (var te in eventsOnSkip)
        {
            te.Trigger();
        }
    }
}
