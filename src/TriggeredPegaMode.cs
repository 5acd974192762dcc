/*
 * When triggered, switches from ground mode to pegasus mode, or from any other mode back to
 * ground.
 */
using UnityEngine;

public class TriggeredPegaMode : TriggeredEvent
{
	public TogglePegasusMode togglePega;
	
	public override void Trigger()
	{
		if (togglePega.GetMode()==TogglePegasusMode.GamePlayMode.groundMode)
			togglePega.DoSwithToPega();
		else
			togglePega.DoSwithToGround();
		
	}
}
