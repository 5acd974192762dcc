/*
 * Tears down a wave barrier once. It breaks every blockade immediately and plays the blast sound.
 * Half a second later it destroys the collider objects, then triggers the listed events after
 * triggerDelay more seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaveBarrier : MonoBehaviour
{
	public Destructable[] blockades;
	public GameObject[] colliderObjects;
	public GameObject lightning;
	public GameObject bolt;
	public Transform lightningPos;
	public AudioAsset blastSfx;
	public TriggeredEvent[] eventsToTrigger;
	
	private bool destroyed;
	public float triggerDelay = 1.0f;

	public void Destroy()
	{
		if (destroyed) return;
		
		StartCoroutine("DoDestruction");
	}
	
	IEnumerator DoDestruction()
	{
		// The flag is set in the coroutine's first synchronous step, so a second Destroy call,
		// even in the same frame, returns early.
		destroyed = true;
		StartCoroutine(DoLightning());
		
		foreach (Destructable block in blockades)
			block.Break();
		
		yield return null;
	}
	
	IEnumerator DoLightning()
	{
		AudioPlayer.Blast(blastSfx, transform.position);
		yield return new WaitForSeconds(0.5f);
		DestroyColliders();
		StartCoroutine("WaitAndTrigger");
	}
	
	void DestroyColliders()
	{
		foreach (GameObject o in colliderObjects)
			Hierarchy.SafeDestroy(o);
	}
	
	IEnumerator WaitAndTrigger()
	{
		var timer = new Timer(triggerDelay);
		while (timer)
			yield return null;
		
		foreach (TriggeredEvent te in eventsToTrigger)
			te.Trigger();
	}
}
