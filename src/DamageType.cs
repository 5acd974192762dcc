/// <summary>
/// Four damage categories: melee, ballistic, environmental and electrical.
/// </summary>
public enum DamageType {
	melee,
	ballistic,
	environmental,
	electrical
}
