/// <summary>
/// Status of a character; Wave drops combatants from its live list once they report dead.
/// </summary>
public enum CharacterGameStatus {
	active,
	inactive,
	dead,
	invisible,
	cutscene
}
