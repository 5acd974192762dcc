/*
 * Registers this combatant with the scene's tagged ChimeraControl on Start and unregisters it on
 * death. It leaves ChimeraControl's ready set when a camera starts rendering it and rejoins when
 * none does. Setting instantKill makes the next Update hit its own damage collider for 1000 melee
 * damage and then disable this script.
 */
using UnityEngine;

public class Chimera : MonoBehaviour
{
    // references
    public Combatant combatant;
    public CharacterEvents characterEvents;
    public Renderer renderer;

    private ChimeraControl _chimeraControl;
    private ChimeraControl chimeraControl
    {
        get
        {
            if (_chimeraControl == null)
            {
                // Found once by tag and cached for later calls.
                _chimeraControl = Hierarchy.GetComponentWithTag<ChimeraControl>();
            }
            return _chimeraControl;
        }
    }

    void Start()
    {
        chimeraControl.Register(combatant);
        characterEvents.deathEvent.Subscribe(Die);
    }

    public bool instantKill = false;    
    void Update()
    {
        if (instantKill)
        {
            CombatDamageCollider cdc = GetComponentInChildren<CombatDamageCollider>();            
            cdc.GetHit(new DamageInfo(DamageType.melee, 1000, combatant));
            // Disabling stops Update, so the kill hit is sent only once.
            this.enabled = false;
        }
    }

    // called by chimera animation script through event
    public void RevokePlayerTargeting()
    {
    }

    void OnBecameVisible()
    {
        chimeraControl.UnregisterAsReady(combatant);
    }

    void OnBecameInvisible()
    {
        chimeraControl.RegisterAsReady(combatant);
    }
    
    public void Die(DamageInfo damageInfo)
    {
        chimeraControl.Unregister(combatant);
    }
}
