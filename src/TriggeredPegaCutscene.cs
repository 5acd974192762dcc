/*
 * Plays the cutscene that starts pegasus mode. It fades in from a maxed fader, raises
 * StartPegaMode and moves the tagged player to playerPos. One second later it runs a pegasus copy
 * from pegaStartPos to pegaEndPos over 3 s, then destroys it. A parallel DoFade fades out at 3.5 s
 * and back in at 4.5 s, so the copy is removed, at about 4.0 s, between the fade out and the fade
 * in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggeredPegaCutscene : TriggeredEvent
{
	public Transform playerPos;
	public Transform pegaStartPos;
	public Transform pegaEndPos;
	
	private GameObject player;
	private Transform plTrans;
	
	public GameObject pegaPref;
	
	public override void Trigger()
	{
		StartCoroutine(Cutscene());
	}
	
	IEnumerator Cutscene()
	{
		// hide
		Fader.Maxxed();
		Fader.FadeIn(0.5f);
		
		GameEvents.OnGameStateEvent(GameEventType.StartPegaMode);
		
		var player = GameObject.FindGameObjectWithTag("PlayerCharacter").transform;
		var cloth = player.GetComponentsInChildren<Cloth>();
		foreach (var cl in cloth) cl.enabled = false; // need to temporarily disable cloth sim
		player.position = playerPos.position;
		player.rotation = playerPos.rotation;
		foreach (var cl in cloth) cl.enabled = true;
		

		yield return new WaitForSeconds(1.0f);
		
		StartCoroutine(DoFade());
		
		GameObject pega = (GameObject)Instantiate(pegaPref, pegaStartPos.position, pegaStartPos.rotation);
		var pegTrans = pega.transform;
		var a = pega.GetComponentInChildren<Animation>();
		// Blends the running clip to weight 0.65 immediately, as the fade length is zero.
		a.Blend("Ground-Running", 0.65f, 0.0f);
		
		var startFwd = pegaStartPos.forward;
		var endFwd = pegaEndPos.forward;
		
		pegTrans.forward = startFwd;
		var t = new Timer(3.0f);
		while (t) {
			var pegaPos = Vector3.Lerp(pegaStartPos.position, pegaEndPos.position, t.progress);
			pegTrans.position = pegaPos;
			var pegaFwd = Vector3.Lerp(startFwd, endFwd, t.progress);
			pegTrans.forward = pegaFwd;
			
			yield return null;
		}
		pegTrans.position = pegaEndPos.position;
		Hierarchy.SafeDestroy(pega);
	}
	
	IEnumerator DoFade()
	{
		yield return new WaitForSeconds(2.5f);
		
		Fader.Clear();
		Fader.FadeOut(0.2f);

		yield return new WaitForSeconds(1.0f);
		
		Fader.FadeIn(0.2f);
	}
}
