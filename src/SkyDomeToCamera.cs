/*
 * Keeps the sky dome at the offset from the main camera that it had on Awake, moving it in
 * LateUpdate so it follows camera movement made during Update.
 */
using UnityEngine;

public class SkyDomeToCamera : MonoBehaviour
{
	Vector3 offset;
	
	Transform _trans;
	Transform trans { get { return (_trans==null) ? (_trans=transform) : _trans; } }
	Transform _camTrans;
	Transform camTrans { get { return (_camTrans==null) ? (_camTrans=Camera.main.transform) : _camTrans; } }
	
	void Awake ()
	{
		offset = camTrans.position - trans.position;
	}
	
	void LateUpdate ()
	{
		trans.position = camTrans.position - offset;
	}
}
