/*
 * Base for timed camera shots. OnStartMoving restarts a timer that calls StopMoving after duration
 * seconds and sends ShotStarted upward. OnStopMoving marks the shot completed and sends
 * ShotFinished. WaitForComplete yields until completed is set. Assigning target copies its current
 * position into targetPosition.
 */
using UnityEngine;
using System.Collections;

public abstract class TargetedCameraScript : CameraScript
{
	public Transform _target;
	public bool followTarget = true;
	public float duration = 2f;

	private Vector3 _targetPosition = Vector3.zero;
	protected bool completed;

	public Transform target
	{
		get
		{
			return _target;
		}
		set
		{
            _target = value;
			if( _target ) {
                // Copied only at assignment, so later movement of the target does not update
                // targetPosition.
                targetPosition = _target.position;
            }
		}
	}
	
	public Vector3 targetPosition
	{
		get
		{
			return _targetPosition;
		}
		set
		{
			_targetPosition = value;
		}
	}

	public Coroutine WaitForComplete()
	{
		return StartCoroutine(WaitForFinished());
	}

	IEnumerator WaitForFinished()
	{
		while(!completed)
			yield return null;
	}
	
	public override void OnStartMoving()
	{
		// Started by name so it can be stopped by name: a restarted shot drops the earlier timer.
		StopCoroutine("WaitAndFinish");
		StartCoroutine("WaitAndFinish");
		// The timer's first step is only the wait, so clearing completed after starting it still
		// happens before it can finish.
		completed = false;
		SendMessageUpwards("ShotStarted", this, SendMessageOptions.DontRequireReceiver);
	}
	
	IEnumerator WaitAndFinish()
	{
		// Measured in scaled time, so a time scale of zero holds the shot open.
		yield return new WaitForSeconds(duration);
		StopMoving();
	}
	
	public override void OnStopMoving()
	{
		completed = true;
		SendMessageUpwards("ShotFinished", this, SendMessageOptions.DontRequireReceiver);
	}
}
