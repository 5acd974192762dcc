/*
 * Plays the end-of-level cutscene. It raises CompleteLevel and moves the tagged player to
 * startPos. After 4.5 s a pegasus copy runs from pegaStartPos to pegaEndPos over 3 s; then the
 * crypt entombs the player, and the scene's tagged Pegasus flies from flightStart to flightEnd
 * over 4 s. A parallel fade coroutine fades out and back in around that handover, then sets a zero
 * time modifier and raises ShowResults.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggeredFinalCutscene : TriggeredEvent
{
	public Transform startPos;
	public Transform finalPos;
	
	public Transform pegaStartPos;
	public Transform pegaEndPos;
	
	public Transform flightStart;
	public Transform flightEnd;
	
	private GameObject player;
	private Transform plTrans;
	
	public GameObject pegaPref;
	public CharacterCrypt crypt;
	
	public override void Trigger()
	{
		Debug.Log("SendEvent: CompleteLevel");
		GameEvents.OnGameStateEvent(GameEventType.CompleteLevel);
		
		player = GameObject.FindGameObjectWithTag("PlayerCharacter");
		var cloth = player.GetComponentsInChildren<Cloth>();
		foreach (var cl in cloth) cl.enabled = false; // need to temporarily disable cloth sim
		plTrans = player.transform;
		plTrans.position = startPos.position;
		plTrans.rotation = startPos.rotation;
		foreach (var cl in cloth) cl.enabled = true;
		
		StartCoroutine(Cutscene());
	}
	
	IEnumerator Cutscene()
	{
		yield return new WaitForSeconds(4.5f);
		// DoFade runs alongside from 4.5 s: fade out at 7.3 s, fade in at 8.3 s, results at 11.1
		// s. The entomb and Pegasus swap at about 7.5 s therefore fall between the fade out and
		// the fade in.
		StartCoroutine(DoFade());
		
		GameObject pega = (GameObject)Instantiate(pegaPref, pegaStartPos.position, pegaStartPos.rotation);
		var pegTrans = pega.transform;
		var a = pega.GetComponentInChildren<Animation>();
		// Blends the running clip to weight 0.65 at once, since the fade length is zero.
		a.Blend("Ground-Running", 0.65f, 0.0f);
		
		var startFwd = pegaStartPos.forward;
		var endFwd = pegaEndPos.forward;
		// Both components are removed before the loop below sets the copy's position and facing
		// every frame.
		Destroy(pega.GetComponent<PlayableAreaMember>());
		Destroy(pega.GetComponent<PegasusMovementAnimation>());
		
		pegTrans.forward = startFwd;
		var t = new Timer(3.0f);
		while (t) {
			// Linear in timer progress; e.g. at progress 0.5 the copy stands at the midpoint,
			// facing along the average of the two forward vectors.
			var pegaPos = Vector3.Lerp(pegaStartPos.position, pegaEndPos.position, t.progress);
			pegTrans.position = pegaPos;
			var pegaFwd = Vector3.Lerp(startFwd, endFwd, t.progress);
			pegTrans.forward = pegaFwd;
			
			yield return null;
		}
		// Sets the exact end position after the loop, whatever progress value the last frame saw.
		pegTrans.position = pegaEndPos.position;
		Hierarchy.SafeDestroy(pega);
		
		crypt.EntombPlayer();
		
		// The flight reuses the scene's existing Pegasus rather than a new instance, so an active
		// object with that tag must exist.
		GameObject newPega = GameObject.FindGameObjectWithTag("Pegasus");
		var newPegaTrans = newPega.GetComponent<Transform>();
		newPegaTrans.position = flightStart.position;
		newPegaTrans.rotation = flightStart.rotation;
		
		var startFlightFwd = flightStart.forward;
		var endFlightFwd = flightEnd.forward;
		Destroy(newPega.GetComponent<PlayableAreaMember>());
		Destroy(newPega.GetComponent<PegasusMovementAnimation>());
		newPega.GetComponentInChildren<Animation>().Blend("Ground-Running", 0.65f, 0.0f);
		
		var t2 = new Timer(4.0f);
		while (t2) {
			var pegaFlightPos = Vector3.Lerp(flightStart.position, flightEnd.position, t2.progress);
			newPegaTrans.position = pegaFlightPos;
			var pegaFlightFwd = Vector3.Lerp(startFlightFwd, endFlightFwd, t2.progress);
			newPegaTrans.forward = pegaFlightFwd;
			
			yield return null;
		}
	}
	
	IEnumerator DoFade()
	{
		yield return new WaitForSeconds(2.8f);
		
		Fader.Clear();
		Fader.FadeOut(0.2f);

		yield return new WaitForSeconds(1.0f);
		
		Fader.FadeIn(0.2f);
		
		yield return new WaitForSeconds(2.8f);
		
		// Registers a zero time modifier under this component just before the results screen is
		// requested.
		TimeManager.AddTimeModifier(this, 0.0f);
		GameEvents.OnGameStateEvent(GameEventType.ShowResults);
	}
}
