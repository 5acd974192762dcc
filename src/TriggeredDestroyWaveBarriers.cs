/*
 * When triggered, calls Destroy on each listed wave barrier in order.
 */
using UnityEngine;

public class TriggeredDestroyWaveBarriers : TriggeredEvent
{
	public WaveBarrier[] barriersToDestroy;
	
	public override void Trigger()
	{
		foreach (var b in barriersToDestroy) {
			b.Destroy();
		}
	}
}
