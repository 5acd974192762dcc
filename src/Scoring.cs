using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Info containing score information and number of chained hits
/// Used for both displaying to UI animation as well as total count
/// </summary>
public struct ScoreInfo
{
	public float score;
	public float totalScore;
	public int chainVal;

	public ScoreInfo(float score, int chainVal, float totalScore)
	{
		this.totalScore = totalScore;
		this.score = score;
		this.chainVal = chainVal;
	}
}

/// <summary>
/// Struct containing XP for UI animation and text update
/// </summary>
public struct XPInfo
{
	public int xp;
	public int totalXP;

	public XPInfo(int xp, int totalXP)
	{
		this.xp = xp;
		this.totalXP = totalXP;
	}
}

public class Scoring : MonoBehaviour
{
	public const int MAXIMUM_XP = 1000;
	public const int LEVEL_BONUS_XP = 50;

	/// <summary>
	/// The score remove on death.
	/// </summary>
	public const int SCORE_DEATH_PENALTY = 1500;

	/// <summary>
	/// The notification when taking damage
	/// </summary>
	public string notificationKey = "_popup_scorededuction";

	/// <summary>
	/// Notification when player takes damage to trigger.
	/// </summary>
	public TriggeredEventNotification triggerOnRespawn;

	/// <summary>
	/// Total number of XP per one enemy
	/// </summary>
	private int xpPerEnemy = 1;

	/// <summary>
	/// Multipliers when scoring with chains
	/// First is 0 because we start off at 0 and it will immediately jump to 1
	/// </summary>
	private int[] multipliers = new int[]{0, 1, 2, 3, 4};

	/// <summary>
	/// Current multiplier out of the array 'multipliers'
	/// </summary>
	private int currentmultiplier;

	/// <summary>
	/// This is the number of times each enemy hit the player,
	/// if an enemy hit the player before dying we don't give them the XP for it
	/// </summary>
	private Dictionary<Combatant, int> registeredHits = new Dictionary<Combatant, int>();

	private float _totalScore;

	/// <summary>
	/// Total Score
	/// </summary>
	public float totalScore
	{
		get { return _totalScore; }
		
		private set
		{ 
			_totalScore = value;

			// Clamped at zero so the death penalty cannot drive the score negative.
			if(_totalScore < 0)
			{
				_totalScore = 0;
			}
		}
	}

	public ScoreInfo scoreInfo;

	public XPInfo xpInfo;

	public int totalXP
	{
		// XP lives in save data per character; each += reads it and then writes it back.
		get { return PlayerSaveData.GetXPForCurrentCharacter(); }
		private set { PlayerSaveData.SetXPForCurrentCharacter(value); }
	}

	private Translator translator;

	#region script
	/// <summary>
	/// Start listening for damage and death events
	/// </summary>
	/// <returns>The start.</returns>
	private IEnumerator Start()
	{
		GameEvents.damageEvent.Subscribe(OnDamage);
		GameEvents.deathEvent.Subscribe(OnDeath);
		GameEvents.gameStateEvent.Subscribe(OnGameStatus);

		translator = Localization.GetTranslator();

		yield return Localization.WaitForTranslator();
	}

	/// <summary>
	/// Stop listening, so the static events do not call into a destroyed object
	/// </summary>
	private void OnDestroy()
	{
		GameEvents.damageEvent.Unsubscribe(OnDamage);
		GameEvents.deathEvent.Unsubscribe(OnDeath);
		GameEvents.gameStateEvent.Unsubscribe(OnGameStatus);
	}

	public readonly static float[] levelXPFractions = new float[]{0, .1f, .5f};

	public static int GetXPRequirementForLevel(int level)
	{
		// The level is 1-based: level 1 needs 0, level 2 needs 100, level 3 needs 500. Any level
		// above 3 throws IndexOutOfRangeException.
		return (int)(levelXPFractions[level - 1] * MAXIMUM_XP);
	}

	/// <summary>
	/// Listen for the game events, in particular death event so we can do the deathpenalty
	/// </summary>
	/// <param name="eventType">Event type.</param>
	public void OnGameStatus(GameEventType eventType)
	{
		if(eventType == GameEventType.CompleteLevel)
		{
			AwardXP(LEVEL_BONUS_XP);
			PlayerSaveData.totalPlayThroughsForCurrentCharacter++;
		}

		if(eventType == GameEventType.RespawnPlayer)
		{
			DoDeathPenalty();
		}
	}

	/// <summary>
	/// Removes the death penalty from the score.
	/// </summary>
	public void DoDeathPenalty()
	{
		totalScore -= SCORE_DEATH_PENALTY;

		// The event carries the penalty as a positive 1500 with chain 0, alongside the already
		// reduced total.
		ScoreInfo newScore = new ScoreInfo(SCORE_DEATH_PENALTY, 0, totalScore);

		string removed = translator.TranslateReplace(notificationKey, new string[]{SCORE_DEATH_PENALTY.ToString()});

		// Requires triggerOnRespawn with at least one screen; its text is replaced before
		// triggering.
		triggerOnRespawn.screens[0].text = removed;
		triggerOnRespawn.Trigger();

		GameEvents.scoreEvent.Invoke(newScore);
	}

	/// <summary>
	/// Listen for damage to check if we've hit anything
	/// </summary>
	/// <param name="damageInfo">Damage info.</param>
	public void OnDamage(DamageInfo damageInfo)
	{
		CheckHit(damageInfo);
	}

	/// <summary>
	/// Called whenever you want to add some xp.
	/// </summary>
	/// <param name="xpToAdd">Xp to add.</param>
	public void AwardXP(int xpToAdd)
	{
		totalXP += xpToAdd;

		GameEvents.xpEvent.Invoke(new XPInfo(xpToAdd, totalXP));
	}

	/// <summary>
	/// Check if any NPC successfully hit the player (i.e. break the chain)
	/// Check if the player successfully hit any opponent and thus is on a chain (i.e. add score)
	/// </summary>
	/// <param name="damageInfo">Damage info.</param>
	private void CheckHit(DamageInfo damageInfo)
	{
		if(damageInfo.damager == null)
		{
			return;
		}	

		if(damageInfo.damageResult == DamageResult.Success)
		{
			Combatant damager = damageInfo.damager;
			Combatant victim = damageInfo.victim;

			// The player-victim check comes first, so a player hurt by a player counts as a player
			// hit.
			if(victim != null && victim.combatantType == CombatantType.Player)
			{
				CheckPlayerHit(damageInfo);
			}
			else if(damager.combatantType == CombatantType.Player)
			{
				CheckOpponentHit(damageInfo);
			}
		}
	}

	/// <summary>
	/// The player hit an opponent: add the damage to the score,
	/// multiplied by the current chain, and advance the chain
	/// </summary>
	/// <param name="damageInfo">Damage info.</param>
	private void CheckOpponentHit(DamageInfo damageInfo)
	{
		// Set as local variables to avoid nesting property accessors
		float damage = damageInfo.damage;

		if(currentmultiplier > 0)
		{
			// The factor is multipliers[i] + 1. Successive hits score x1, x2, x3, x4, then x5 from
			// the fifth hit on; e.g. 10 damage at chain 4 scores 50.
			damage *= (multipliers[currentmultiplier] + 1);
		}

		totalScore += damage;

		scoreInfo.score = damage;
		scoreInfo.totalScore = totalScore;
		scoreInfo.chainVal = currentmultiplier;

		GameEvents.scoreEvent.Invoke(scoreInfo);

		// The chain stops advancing at the last index, 4.
		if(currentmultiplier + 1 < multipliers.Length)
		{
			currentmultiplier++;
		}
	}		

	/// <summary>
	/// The player was hit by an opponent: record the hit for that
	/// opponent and break the chain
	/// </summary>
	/// <param name="damageInfo">Damage info.</param>
	private void CheckPlayerHit(DamageInfo damageInfo)
	{
		Combatant damager = damageInfo.damager;

		// Track hits on the player per enemy
		if(!registeredHits.ContainsKey(damager))
		{
			registeredHits.Add(damager, 0);
		}
		
		// Counts are kept per enemy for the whole session and are never reset here.
		registeredHits[damager]++;
		
		// Player was hit, break chain
		currentmultiplier = 0;
	}

	/// <summary>
	/// Called on death.
	/// </summary>
	/// <param name="damageInfo">Damage info.</param>
	public void OnDeath(DamageInfo damageInfo)
	{
		CalculateXP(damageInfo);
	}

	/// <summary>
	/// Calculates the XP the player gets and invokes the xp event
	/// Also updates total XP
	/// </summary>
	/// <param name="damageInfo">Damage info.</param>
	private void CalculateXP(DamageInfo damageInfo)
	{
		Combatant killer = damageInfo.damager;
		Combatant killed = damageInfo.victim;

		if(killer == null)
		{
			return;
		}

		if(killer.combatantType != CombatantType.Player)
		{
			return;
		}

		int hits = 0;

		if(registeredHits.ContainsKey(killed))
		{
			hits = registeredHits[killed];
		}

		// No xp if the killed enemy ever hit the player
		if(hits == 0)
		{
			// XP is granted only when the killed enemy never landed a hurting hit on the player.
			totalXP += xpPerEnemy;

			xpInfo.xp = xpPerEnemy;
			xpInfo.totalXP = totalXP;
			
			GameEvents.xpEvent.Invoke(xpInfo);
		}
	}

	#endregion
}
