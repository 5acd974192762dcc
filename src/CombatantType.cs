/// <summary>
/// Five combatant kinds: the player and four other named kinds.
/// </summary>
public enum CombatantType {
	Player,
	Aragos,
	Makhai,
	Chimera,
	Cyclops
}
