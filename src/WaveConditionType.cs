/// <summary>
/// What starts, restarts or completes a wave of the WaveManager. The values start at 1, so the field's
/// default 0 is no kind: a WaveCondition made with it falls back to Always.
/// </summary>
public enum WaveConditionType
{
	Always = 1,
	Timer,
	Triggers,
	WavesCompleted,
	PercentKilled
}
