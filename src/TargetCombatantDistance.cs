/// <summary>
/// Pairs a target combatant with its distance; weight starts out equal to the distance.
/// </summary>
public struct TargetCombatantDistance {
	public Combatant target;
	public float distance;
	public float weight;
	
	public TargetCombatantDistance(Combatant target, float distance) {
		this.target = target;
		this.distance = distance;
		this.weight = distance;
	}
}
