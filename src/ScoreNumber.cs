/*
 * Shows the running total score, starting at 0 and updating on each score event, cut to an
 * integer.
 */
using UnityEngine;
using System;

public class ScoreNumber : HUDNumber{
	
	protected override void StartAfterInit ()
	{
		base.StartAfterInit ();
		GameEvents.scoreEvent.Subscribe(OnScore);
		UpdateNumber(0);
	}
	
	public void OnScore(ScoreInfo scoreInfo){
		UpdateNumber((int)scoreInfo.totalScore);
	}
	
	void OnDestroy(){
		GameEvents.scoreEvent.Unsubscribe(OnScore);
	}
		
}
