/*
 * Briefly shows the text when a score event carries a positive chain value: it fades in, waits one
 * second, then fades out.
 */
using UnityEngine;
using System.Collections;
using System;

public class ChainText : HUDText{
	
	
	protected override void StartAfterInit ()
	{
		base.StartAfterInit ();
		GameEvents.scoreEvent.Subscribe(OnScore);
		SetAlpha(0);
	}
	
	public void OnScore(ScoreInfo scoreInfo){
		if (scoreInfo.chainVal > 0){
			// Stopping the running copy first restarts the one-second window on each new chain
			// hit.
			StopCoroutine("ShowVal");
			StartCoroutine("ShowVal", scoreInfo);
		}
	}
	
	IEnumerator ShowVal(ScoreInfo scoreInfo){
		Fade(1,.1f);
		yield return new WaitForSeconds(1);
		Fade(0,.1f);
	}
	
	void OnDestroy(){
		GameEvents.scoreEvent.Unsubscribe(OnScore);
	}
		
}
