using UnityEngine;

public class ForwardMover : MonoBehaviour
{
	Transform _trans;
	public Transform trans
	{
		get
		{
			if( _trans == null )
				_trans = transform;
			
			return _trans;
		}
	}
	
	public float speed = 3f;
	public float dropRate = 0.4f;
	
	void Update()
	{
		// Moves speed units per second along the heading.
		trans.position += trans.forward * speed * Time.deltaTime;
		
		// Horizontal axis across the heading; turning about it pitches the path each frame.
		var turnAxis = Vector3.Cross(Vector3.up, trans.forward);
		trans.RotateAround(turnAxis, dropRate * Time.deltaTime);
	}
}
