/*
 * Disables the assigned collider on Start, then re-enables it after waitTime seconds.
 */
using UnityEngine;
using System.Collections;


public class WaitAndActivateCollider : MonoBehaviour
{
	public float waitTime;
	public Collider col;
	
	void Start ()
	{
		col.enabled = false;
		StartCoroutine(WaitAndActivate());
	}

	IEnumerator WaitAndActivate()
	{
		yield return new WaitForSeconds(waitTime);
		col.enabled = true;
	}
}
