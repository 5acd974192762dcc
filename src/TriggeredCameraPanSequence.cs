/*
 * When triggered, starts playback of the assigned camera pan sequence.
 */
using UnityEngine;

public class TriggeredCameraPanSequence : TriggeredEvent
{
	public CameraPanSequence panSequence;
	
	public override void Trigger()
	{
		panSequence.Play();
	}
}
