/*
 * Shows the current character's XP progress, mapping each level's XP span onto a slice of the bar
 * given by Levels.
 */
using UnityEngine;

public class CharacterProgressBar : HUDBar {
	
	private CharacterSelection _selection;
	
	public float[] Levels = new float[]{0f, 0.15f, 0.55f};
	
	CharacterSelection selection{
		get { return _selection ?? (_selection = Hierarchy.GetComponentWithTag<CharacterSelection>()); }
	}
	
	protected override void Start ()
	{
		base.Start();
		selection.changedSelection.Subscribe(delegate(CharacterSelectionInfo newChar) { UpdateProgress(GetProgress()); });
		UpdateProgress(GetProgress());
	}
	
	float GetProgress(){
		int level = PlayerSaveData.GetXPLevelForCurrentCharacter();
		bool maxLevel = level == Scoring.levelXPFractions.Length;
		int xp = PlayerSaveData.GetXPForCurrentCharacter();
		int levelStartXP = Scoring.GetXPRequirementForLevel(level);
		int levelEndXP = maxLevel ? Scoring.MAXIMUM_XP : Scoring.GetXPRequirementForLevel(level + 1);
		float fraction = (float)(xp - levelStartXP) / (float)(levelEndXP - levelStartXP);
		// Level counts from 1. At level 1 with XP halfway to level 2, the fill is Lerp(0, 0.15,
		// 0.5) = 0.075; at the last level the span ends at MAXIMUM_XP and the upper bound is 1.
		return Mathf.Lerp(Levels[level - 1], maxLevel ? 1f : Levels[level], fraction);
	}
}
