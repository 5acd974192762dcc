/*
 * Moves the object along an arc from its current position to a destination, over a time set by
 * distance and travelSpeed. On arrival it leaves a crack decal on the ground, detaches and stops
 * its particle emitters, spawns impactPrefab and destroys itself. If impact sounds are assigned,
 * Launch picks one at random, and Travel starts it early enough that it ends around the moment of
 * impact. Other code can yield on WaitUntilReady, which finishes once landed is set.
 */
using UnityEngine;
using System.Collections;

public class MakhaiFireball : MonoBehaviour
{
	public float travelSpeed = 50.0f;
	public GameObject impactPrefab;
	
	private bool landed = false;
	
	public ParticleEmitter emitter;
	public Transform crack;
	public LayerMask groundLayer;
	
	public AudioPlayer audioPlayer;
	public AudioAsset[] audioClips;
	AudioAsset impactClip;
	float clipLength;
	bool playingClip;
	
	public void Launch(Vector3 destination)
	{
		if (audioClips != null && audioClips.Length > 0)
		{
			impactClip = Arrays.PickRandom(audioClips);
			clipLength = impactClip.clip.length;
		}
		
		StartCoroutine(Travel(transform.position, destination));
	}
	
	float travelTime;
	Timer travelTimer;
	public float timeTillImpact
	{
		get
		{
			// Reads the timer that Travel creates, so this only has a value after Launch has
			// started the flight.
			return (1-travelTimer.progress) * travelTime;
		}
	}

	IEnumerator Travel(Vector3 origin, Vector3 destination)
	{
		Transform trans = transform;
		
		float travelDist = (origin - destination).magnitude;
		// Example: a 100-unit flight at speed 50 takes 2 seconds.
		travelTime = travelDist/travelSpeed;
		travelTimer = new Timer(travelTime);

		while (travelTimer)
		{
			var prevPos = trans.position;
			trans.position = Vector3.Lerp(origin, destination, travelTimer.progress);
			
			// Sine of progress times pi is 0 at both ends and 1 halfway, so the arc peaks 10 units
			// above the straight path at mid-flight.
			var frac = Mathf.Sin(travelTimer.progress * Mathf.PI);
			
			trans.position += Vector3.up * 10 * frac;
			
			var travel = trans.position - prevPos;
			if (travel.sqrMagnitude > 0)
			{
				trans.forward = travel;
			}
			
			// The sound starts once the remaining time drops below the clip length. A 1.5 s clip
			// starts 1.5 s before impact, and playingClip keeps it from restarting.
			if (impactClip != null && !playingClip && timeTillImpact < clipLength)
			{
				audioPlayer.PlayAsset(impactClip);
				playingClip = true;
			}
			
			yield return null;
		}
		
		landed = true;
		
		RaycastHit hit;
		// The ray starts 10 units above the landing point and reaches 20 down, so it finds ground
		// within 10 units above or below it.
		if (Physics.Raycast(trans.position + 10 * Vector3.up, -Vector3.up, out hit, 20, groundLayer.value))
		{
			Quaternion normalRot = Quaternion.LookRotation(hit.normal);
			Instantiate(crack, hit.point + new Vector3(0, 0.05f, 0), normalRot);
		}
		
		// Unparented so the emitter isn't removed with this object; its particles can fade out
		// once emission stops.
		emitter.transform.parent = null;
		var emitters = emitter.GetComponentsInChildren<ParticleEmitter>();
		foreach (var em in emitters)
		{
			em.emit = false;
		}
		
		Instantiate(impactPrefab, trans.position, Quaternion.identity);
		Hierarchy.SafeDestroy(gameObject);
	}
	
	public Coroutine WaitUntilReady()
	{
		return StartCoroutine("WaitUntilLanded");
	}
	
	IEnumerator WaitUntilLanded()
	{
		while (!landed)
		{
			yield return null;
		}
	}
}
