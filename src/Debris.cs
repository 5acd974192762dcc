/*
 * Gives this object's Rigidbody one explosion push on start, from a point 5 units below it and up
 * to 5 units off in x and z, so each piece flies off at its own angle.
 */
using UnityEngine;
using System.Collections;

public class Debris : MonoBehaviour {
	// Use this for initialization
	void Start () {
		StartCoroutine(Explode());
	}
	IEnumerator Explode()
	{
        GetComponent<Rigidbody>().AddExplosionForce(50000f,
                                           new Vector3(transform.position.x - Random.Range(-5f, 5f),
                                           transform.position.y - 5f,
                                           transform.position.z - Random.Range(-5f, 5f)),
                                           7f);
        yield return null;
	}
	// Update is called once per frame
	void Update () {
	}
}
