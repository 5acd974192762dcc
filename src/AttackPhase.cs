/*
 * Level phase that drives attack waves. Activating it activates each wave and then each listed
 * wave event. Completing it completes each wave, which prunes dead combatants and hands survivors
 * on where configured.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class AttackPhase : LevelPhase
{
    public List<AttackWave> wavesToStart = new List<AttackWave>();
    public List<AttackWaveEvent> waveEventsToStart = new List<AttackWaveEvent>();

    public override void Initialize()
    {
    }

    public override void OnCompleted()
    {
        foreach (var wave in wavesToStart)
        {
            wave.Complete();
        }
    }

    public override void OnActivate()
    {
        foreach (var wave in wavesToStart)
        {
            wave.Activate();
        }

        if (waveEventsToStart.Count == 0) return;

        // Events subscribe to wave state changes only here, after the waves have already reported
        // Activated, so no event sees that state from this activation.
        foreach (var waveEvent in waveEventsToStart)
        {
            // A null entry pauses the editor and is skipped, so the remaining events still activate.
            if (waveEvent == null)
            {
                UnityEngine.Debug.Log("Wtf?? " + this + " is naar de klote...", this.gameObject);
                UnityEngine.Debug.Break();
                continue;
            }


            waveEvent.Activate();
        }
    }


}
