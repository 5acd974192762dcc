/*
 * Holds a character's health and game status and applies damage from its event channel. Start
 * subscribes DoHarm and marks the character active. DoHarm subtracts damage capped at the
 * remaining health, records it as effectiveDamage and republishes the hit on the global damage
 * event. At zero health it calls Die unless the character is immortal; Die marks it dead, stops
 * listening and raises the death and status events.
 */
using UnityEngine;

//The object that is considered a character should have this script
public class CharacterStatus : MonoBehaviour
{
    public enum HealthStatus
    {
        alive,
        dead
    }

    //part of character's health
    public float maxHealth = 100;
    public float health = 100;
    
    //a bool to turn on and off if he takes in damage
    public bool immortal = false;
    /// <summary>
    /// Invulnerable characters ignore all damage, while immortal ones lose health down to zero but
    /// never die.
    /// </summary>
    public bool invulnerable = false;

	private CharacterGameStatus _gameStatus;
	public CharacterGameStatus gameStatus 
	{ 
		get { return _gameStatus; }
		private set { _gameStatus = value; }
	}
	
	//shout outs damager messages
	public CharacterEvents characterEvents;

    void Start()
    {
        characterEvents.damageEvent.Subscribe(DoHarm);
        ChangeGameStatus(CharacterGameStatus.active);
    }

    void ChangeGameStatus(CharacterGameStatus newStatus)
    {
        gameStatus = newStatus;
        characterEvents.OnStatusChanged(newStatus);        
    }

    public void DoHarm(DamageInfo damageInfo)
    {
        if (invulnerable) return;

        if (damageInfo.damageResult == DamageResult.Ignored) return;
        
        float healthRemoved = damageInfo.damage;
        // The cap keeps effectiveDamage within the health left, e.g. 30 damage at 20 health
        // removes 20.
        if (healthRemoved > health) healthRemoved = health;
        
        health -= healthRemoved;        
        damageInfo.effectiveDamage = healthRemoved;

        if(health < 0)
            health = 0;

        if (health <= 0 && !immortal)
        {
            // The global event fires before Die, so listeners see the killing blow while the
            // status is not yet dead.
            GameEvents.damageEvent.Invoke(damageInfo);
            Die(damageInfo);
        }
        else
        {
            GameEvents.damageEvent.Invoke(damageInfo);
        }
    }

    void Die(DamageInfo damageInfo)
    {
        gameStatus = CharacterGameStatus.dead;
        // Unsubscribing stops later hits from reaching this handler once the character is dead.
        characterEvents.damageEvent.Unsubscribe(DoHarm);
        characterEvents.OnDied(damageInfo);
        characterEvents.OnStatusChanged(gameStatus);
    }

    public void AddHealth(float amount)
    {
        // Capped at maxHealth, e.g. 90 plus 25 gives 100.
        health = Mathf.Min(health + amount, maxHealth);
    }
}
