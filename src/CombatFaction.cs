/// <summary>
/// Faction tags with ground and in-air variants for each side, plus none.
/// </summary>
public enum CombatFaction {
	goodGuys,
	badGuys,
	goodGuysInAir,
	badGuysInAir,
	none
}
