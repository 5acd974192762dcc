/*
 * When triggered, tops up the current character's XP, but only after at least
 * minimumCompletedGames play-throughs.
 */
using UnityEngine;

public class TriggeredCheckXP : TriggeredEvent
{
	private Scoring _scoring;
	public int minimumCompletedGames = 0;
	public int topUpXPTo = 100;
	
	private Scoring scoring { get { return _scoring ?? (_scoring = Hierarchy.GetComponentWithTag<Scoring>()); } }
	
	public override void Trigger()
	{
		var playThroughs = PlayerSaveData.totalPlayThroughsForCurrentCharacter;
		if (playThroughs < minimumCompletedGames) return; // not enough completions
		
		var xp = PlayerSaveData.GetXPForCurrentCharacter();
		// Raises XP only up to topUpXPTo; e.g. with 60 XP and a target of 100 it awards 40, and at
		// 100 or more it awards nothing.
		if (xp < topUpXPTo) {
			var delta = topUpXPTo - xp;
			scoring.AwardXP(delta);
		}
	}
}
