/*
 * Shows total XP, starting from the tagged Scoring object's totalXP and then taking totalXP from
 * each XP event until the object is destroyed.
 */
using UnityEngine;
using System;

public class XPNumber : HUDNumber{
	
	private Scoring _score;
	private Scoring score
	{
		get { 
			if (_score == null)
			{
				_score = Hierarchy.GetComponentWithTag<Scoring>();
			}
			return _score;
		}
	}
	
	protected override void StartAfterInit ()
	{
		base.StartAfterInit ();
		GameEvents.xpEvent.Subscribe(OnXP);
		UpdateNumber(score.totalXP);
	}
	
	public void OnXP(XPInfo xpInfo){
		UpdateNumber(xpInfo.totalXP);
	}
	
	void OnDestroy(){
		GameEvents.xpEvent.Unsubscribe(OnXP);
	}
		
}
