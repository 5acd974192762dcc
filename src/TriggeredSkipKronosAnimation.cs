/*
 * When triggered, jumps the named animation on the target or its children to skipToPoint, a
 * normalized time where 0.5 is halfway.
 */
using UnityEngine;

public class TriggeredSkipKronosAnimation : TriggeredEvent
{
	public GameObject targetObject;
	public string animationName;
	public float skipToPoint = 0.5f;
	
	public override void Trigger()
	{
		targetObject.GetComponentInChildren<Animation>()[animationName].normalizedTime = skipToPoint;
	}	
}
