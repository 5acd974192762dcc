/*
 * When any monitored wave reports the Completed state, copies this component's minimum and maximum
 * attacker switch intervals onto the scene's ChimeraControl.
 */
using UnityEngine;

public class AWE_ChangeChimeraAggressiveness : AttackWaveEvent
{
    public float minAttackerSwitchInterval = 15f;
    public float maxAttackerSwitchInterval = 25f;
	
	private ChimeraControl _chimeraControl;
	private ChimeraControl chimeraControl
	{
		get {
			// Found through Hierarchy.GetComponentWithTag on first use and cached; the lookup
			// repeats while the cached reference reads as null.
			if (_chimeraControl == null)
			{
				_chimeraControl = Hierarchy.GetComponentWithTag<ChimeraControl>();
			}
			return _chimeraControl;
		}
	}

	public override void OnWaveStateChanged (AttackWave.AttackWaveState newState)
	{
		if (newState == AttackWave.AttackWaveState.Completed)
		{
			chimeraControl.maxAttackerSwitchInterval = maxAttackerSwitchInterval;
			chimeraControl.minAttackerSwitchInterval = minAttackerSwitchInterval;
		}
	}
}
