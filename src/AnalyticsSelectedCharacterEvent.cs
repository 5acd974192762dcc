/*
 * Counts how many times each character has been the selected one when this component starts, and
 * sends that running count to analytics.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnalyticsSelectedCharacterEvent : MonoBehaviour
{
	private static Dictionary<CharacterId, int> plays = new Dictionary<CharacterId, int>();
	
	private void Start()
	{
		// Without a selected character, nothing is counted or logged.
		if (CharacterSelection.selectedCharacter == null) return;
		
		CharacterId id = CharacterSelection.selectedCharacter.id;
		if (plays.ContainsKey(id)) plays[id]++;
		else plays.Add(id, 1);
		GoogleAnalytics.LogEvent(GoogleAnalytics.Action.SELECT_CHARACTER, id.ToString(), plays[id]);
	}
}
