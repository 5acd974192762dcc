/*
 * Turns player input off during cutscenes and on level completion, and back on after cutscenes.
 * Death turns it off for good.
 */
using UnityEngine;

public class CharacterInputPlayer : CharacterInput
{
	public CharacterEvents characterEvents;
	
	private bool isDead;
	
	private void Start()
	{
		characterEvents.deathEvent.Subscribe(OnDeath);
		GameEvents.gameStateEvent.Subscribe(OnStateChange);
	}
	
	public void OnStateChange(GameEventType eventType)
	{
		if(isDead) return;
		
		if(eventType == GameEventType.StartCutScene)
		{
			DisableInput();
		}
		
		if(eventType == GameEventType.EndCutScene)
		{
			EnableInput();
		}
		if(eventType == GameEventType.CompleteLevel) 
		{
			DisableInput();	
		}
	}
	
	public void OnDeath(DamageInfo damageInfo)
	{
		isDead = true;
		// Setting the flag directly and unsubscribing stops a later EndCutScene from re-enabling a
		// dead player's input.
		inputEnabled = false;
		GameEvents.gameStateEvent.Unsubscribe(OnStateChange);
	}
	
	private void OnDestroy()
	{
		GameEvents.gameStateEvent.Unsubscribe(OnStateChange);
	}
}
