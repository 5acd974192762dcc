/*
 * In LateUpdate, places this object targetDistance back along the action axis's forward from the
 * root and targetHeight above it, aims it at the root, and keeps highPosition 3 units higher. With
 * the defaults it sits 1 unit back and 3 up.
 */
using UnityEngine;

public class CharacterPlayerDeathCam : MonoBehaviour
{
	private ActionAxis _actionAxis;
	private Transform _trans;
	
	public Transform rootTransform;
	public Transform highPosition;
	public float targetDistance = 1;
	public float targetHeight = 3;

	private ActionAxis actionAxis
	{
		get
		{
			if (_actionAxis == null)
			{
				_actionAxis = Hierarchy.GetComponentWithTag<ActionAxis>();
			}
			
			return _actionAxis;
		}
	}

	private Transform trans
	{
		get
		{
			if (_trans == null)
			{
				_trans = transform;
			}
			
			return _trans;
		}
	}
	
	void LateUpdate()
	{
		trans.position = rootTransform.position - actionAxis.forward * targetDistance + Vector3.up * targetHeight;
		trans.forward = rootTransform.position - trans.position;
		
		highPosition.position = trans.position + Vector3.up * 3;
	}
}
