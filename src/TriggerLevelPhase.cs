/*
 * The first collider to enter this trigger plays the optional sound and asks each listed phase to
 * activate, which waits out any cutscene; later entries are ignored.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using UnityEngine;

public class TriggerLevelPhase : MonoBehaviour
{
    public List<LevelPhase> phasesToStart = new List<LevelPhase>();
	
	public bool playSoundOnTrigger;
	public AudioAsset triggerSound;

    private bool _triggered = false;

    void OnTriggerEnter(Collider other)
    {
        if (_triggered)
            return;

        _triggered = true;
		
		PlaySound();

        foreach (var phase in phasesToStart)
            phase.ActivatePhase(this);
    }
	
	private void PlaySound()
	{
		if (!playSoundOnTrigger || triggerSound == null)
			return;
		
		AudioPlayer.Blast(triggerSound, transform.position);
	}
}
