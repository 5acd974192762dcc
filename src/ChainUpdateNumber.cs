/*
 * Shows a score event's positive chain value as a number, fading it in, holding it for one second,
 * then fading it out.
 */
using UnityEngine;
using System.Collections;
using System;

public class ChainUpdateNumber : HUDNumber{
	
	
	protected override void StartAfterInit ()
	{
		base.StartAfterInit ();
		GameEvents.scoreEvent.Subscribe(OnScore);
		SetAlpha(0);
	}
	
	public void OnScore(ScoreInfo scoreInfo){
		if (scoreInfo.chainVal > 0){
			// A new hit restarts the one-second hold with the latest chain value.
			StopCoroutine("ShowVal");
			StartCoroutine("ShowVal", scoreInfo);
		}
	}
	
	IEnumerator ShowVal(ScoreInfo scoreInfo){
		Fade(1,.1f);
		UpdateNumber(scoreInfo.chainVal);
		yield return new WaitForSeconds(1);
		Fade(0,.1f);
	}
	
	void OnDestroy(){
		GameEvents.scoreEvent.Unsubscribe(OnScore);
	}
		
}
