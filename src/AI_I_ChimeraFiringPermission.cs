/*
 * Gates firing with a cooldown. Firing is first allowed when the timer from Start, running
 * initialCooldown seconds, has expired. Each OnStopFire restarts the wait with fireCooldown.
 */
using UnityEngine;

public class AI_I_ChimeraFiringPermission : AI_Info
{
    private Timer cooldownTimer;
    public float fireCooldown = 5f;
    public float initialCooldown = 3f;

    void Start()
    {
        cooldownTimer = new Timer(initialCooldown);
    }

    public bool isAllowedToFire
    {
        get
        {
            return cooldownTimer.expired;
        }
    }

    public void OnStopFire()
    {
        cooldownTimer = new Timer(fireCooldown);
    }
}
