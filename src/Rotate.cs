/*
 * Each frame rotates by X_Rot, Y_Rot and Z_Rot degrees per second, scaled by frame time so the
 * speed doesn't depend on frame rate.
 */
using UnityEngine;

public class Rotate : MonoBehaviour 
{
	public float X_Rot;
	public float Y_Rot;
	public float Z_Rot;
	void Update()
	{
		transform.Rotate(X_Rot *Time.deltaTime, Y_Rot*Time.deltaTime, Z_Rot*Time.deltaTime);
	}
}
