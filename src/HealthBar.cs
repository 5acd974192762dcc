/*
 * Shows the player's health as health/maxHealth, checking every frame. While no CharacterStatus is
 * known, the bar is hidden and looked up again each frame, which is how Reset leads it to the
 * respawned player.
 */
using UnityEngine;
using System.Collections;
using System;

public class HealthBar : HUDBar, IResettable {
	
	CharacterStatus charStatus;
	float currentHealth = 0;
	
	protected override void Start ()
	{
		base.Start();
		if (!GetCharStatus()){
			throw new Exception("No player character found");	
		}
		StartCoroutine(UpdateHealth());
	}
	
	public void Reset() {
		charStatus = null;
	}
	
	bool GetCharStatus(){
		charStatus = Hierarchy.GetComponentWithTag<CharacterStatus>("PlayerCharacter");
		return (charStatus != null);
	}
	
	
	IEnumerator UpdateHealth(){
		while (true){
			if (charStatus == null){
				alpha = 0;
				GetCharStatus();
			}else{
				alpha = 1;
				// Redraws only when health changed since the last draw; for example, 30 of 120
				// gives a fill of 0.25.
				if (charStatus.health != currentHealth){
					UpdateHealthProgress(charStatus.health, charStatus.maxHealth);	
				}
			}
			yield return null;
		}
	}
	
	void UpdateHealthProgress(float health, float maxhealth){
		currentHealth = health;
		UpdateProgress(health/maxhealth);
	}
}
