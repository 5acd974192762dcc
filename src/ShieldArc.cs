/*
 * A short-lived effect that, once given a parent, snaps to the parent's position every frame and
 * destroys itself after lifeTime seconds, 1 by default.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShieldArc : MonoBehaviour
{
	public Transform parent = null;
	public float lifeTime = 1.0f;
	
	void Start ()
	{
		StartCoroutine(WaitAndDestroy());	
	}
 
	void Update ()
	{
		if (parent != null)
			transform.position = parent.position;
	}
	
	IEnumerator WaitAndDestroy()
	{
		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}
}
