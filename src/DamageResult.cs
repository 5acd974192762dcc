/// <summary>
/// Outcomes a damage attempt can report: success, blocked, ignored or ineffective.
/// </summary>
public enum DamageResult {
	Success,
	Blocked,
	Ignored,
	Ineffective
}
