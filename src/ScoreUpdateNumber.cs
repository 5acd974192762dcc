/*
 * Shows each score event's own score, cut to an integer, for one second while fading in and out; a
 * new event restarts the hold with the latest value.
 */
using UnityEngine;
using System.Collections;
using System;

public class ScoreUpdateNumber : HUDNumber{
	
	
	protected override void StartAfterInit ()
	{
		base.StartAfterInit ();
		GameEvents.scoreEvent.Subscribe(OnScore);
		SetAlpha(0);
	}
	
	public void OnScore(ScoreInfo scoreInfo){
		StopCoroutine("ShowVal");
		StartCoroutine("ShowVal", scoreInfo);
	}
	
	IEnumerator ShowVal(ScoreInfo scoreInfo){
		Fade(1,.1f);
		UpdateNumber((int)scoreInfo.score);
		yield return new WaitForSeconds(1);
		Fade(0,.1f);
	}
	
	void OnDestroy(){
		GameEvents.scoreEvent.Unsubscribe(OnScore);
	}
		
}
