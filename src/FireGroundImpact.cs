using UnityEngine;

/// <summary>
/// The ground fire where a fire breath hits. One is reused for every hit: each StartEmit bursts
/// where it has been moved to and keeps burning until shutDownTime after the last hit.
/// </summary>
public class FireGroundImpact : WaitAndStopEmit
{
	public void StartEmit()
	{
		particleEmitter.Emit();
		StartUp();
		ShutDown();
	}
}
