/*
 * On every score event, fades the text in, holds it for one second and fades it out; a new event
 * restarts the hold.
 */
using UnityEngine;
using System.Collections;
using System;

public class ScoreText : HUDText{
	
	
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
		yield return new WaitForSeconds(1);
		Fade(0,.1f);
	}
	
	void OnDestroy(){
		GameEvents.scoreEvent.Unsubscribe(OnScore);
	}
		
}
