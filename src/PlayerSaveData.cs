/*
 * Keeps per-character progress in EncryptedPrefs under keys made of a prefix plus a character id.
 * XP is stored under the score prefix and the play-through count under the playthrough prefix. The
 * last selected character is stored separately and defaults to Perseus. The ForCurrentCharacter
 * variants read lastSelectedCharacter on every call, so changing the selection redirects them to
 * the other character's keys.
 */
using UnityEngine;

public static class PlayerSaveData {
	
	private const string PERSEUS = "Perseus";
	private const string ANDROMEDA = "Andromeda";
	
	private const string DEFAULT_CHAR = PERSEUS;
	
	private const string LAST_CHAR = "_lastchar_";
	
	private const string CHAR_PREFIX = "_char_";
	private const string SCORE_PREFIX = "_score_";
	private const string PLAYTHROUGH_PREFIX = "_playthrough_";
	
	public static string lastSelectedCharacter {
		// Until a character has been stored, this returns the default character.
		get { return EncryptedPrefs.Get(LAST_CHAR, DEFAULT_CHAR); }
		set { EncryptedPrefs.Set(LAST_CHAR, value); }
	}
	
	public static int totalPlayThroughsForCurrentCharacter {
		// The key is rebuilt on every access, and a missing count reads as 0.
		get { return EncryptedPrefs.GetInt(PLAYTHROUGH_PREFIX + lastSelectedCharacter, 0); }
		set { EncryptedPrefs.Set(PLAYTHROUGH_PREFIX + lastSelectedCharacter, value); }
	}
	
	public static int GetTotalPlayThroughsFor (string characterID) {
		return EncryptedPrefs.GetInt(PLAYTHROUGH_PREFIX + characterID, 0);
	}
	
	public static int GetTotalPlayThroughsForCurrentCharacter () {
		return EncryptedPrefs.GetInt(PLAYTHROUGH_PREFIX + lastSelectedCharacter, 0);
	}
	
	public static void SetTotalPlayThroughsFor (string characterID, int playthroughs) {
		EncryptedPrefs.Set(PLAYTHROUGH_PREFIX + characterID, playthroughs);
	}
	
	public static void SetTotalPlayThroughsForCurrentCharacter (int playthroughs) {
		EncryptedPrefs.Set(PLAYTHROUGH_PREFIX + lastSelectedCharacter, playthroughs);
	}
	
	public static int GetXPFor (string characterID) {
		return EncryptedPrefs.GetInt(SCORE_PREFIX + characterID, 0);
	}
	
	public static int GetXPForCurrentCharacter () {
		return GetXPFor(lastSelectedCharacter);
	}
	
	public static int GetXPLevelFor (string characterID) {
		// The number of XP fractions is the number of levels and caps the result.
		int maxLevel = Scoring.levelXPFractions.Length;
		int xp = GetXPFor(characterID);
		int i = 0;
		int requirement = Scoring.GetXPRequirementForLevel(i + 1);
		// Counts the level thresholds the XP reaches: if levels 1 to 3 need 100, 300 and 600 and
		// xp is 350, levels 1 and 2 pass, 600 fails, and the result is 2; xp under the first
		// requirement gives 0.
		while (requirement <= xp) {
			++i;
			// Returns before asking for a requirement past the last level.
			if (i >= maxLevel) return maxLevel;
			requirement = Scoring.GetXPRequirementForLevel(i + 1);
		}
		return i;
	}
	
	public static int GetXPLevelForCurrentCharacter () {
		return GetXPLevelFor(lastSelectedCharacter);
	}
	
	public static void SetXPFor (string characterID, int xp) {
		EncryptedPrefs.Set(SCORE_PREFIX + characterID, xp);
	}
	
	public static void SetXPForCurrentCharacter (int xp) {
		SetXPFor(lastSelectedCharacter, xp);
	}
	
	/// <summary>
	/// Only the two known characters are reset, and the selection returns to Perseus.
	/// </summary>
	public static void ClearAllSaveData () {
		ClearXPFor(PERSEUS);
		SetTotalPlayThroughsFor(PERSEUS, 0);
		ClearXPFor(ANDROMEDA);
		SetTotalPlayThroughsFor(ANDROMEDA, 0);
		lastSelectedCharacter = PERSEUS;
	}
	
	public static void ClearXPForCurrentCharacter () {
		SetXPForCurrentCharacter(0);
	}
	
	public static void ClearXPFor (string characterID) {
		SetXPFor(characterID, 0);
	}
	
}
