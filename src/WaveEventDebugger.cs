/*
 * Draws one bar per registered percent-killed wave event, with its progress and its required and
 * remaining amounts. Register and Unregister keep the event list and its color map in step. The
 * Alpha0 key toggles drawing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaveEventDebugger : MonoBehaviour
{
	List<AttackWaveEventPercentKilled> events = new List<AttackWaveEventPercentKilled>();
	Dictionary<AttackWaveEventPercentKilled, Color> eventColors = new Dictionary<AttackWaveEventPercentKilled, Color>();

	#region script
	void Awake()
	{
		// The coroutine keeps running while the component is disabled, so the key can switch OnGUI
		// back on.
		StartCoroutine(CheckInput());
	}
	
	IEnumerator CheckInput()
	{
		while(true)
		{
			if(Input.GetKeyDown(KeyCode.Alpha0))
			{
				enabled = !enabled;
			}
			
			yield return null;
		}
	}

	public void Register(AttackWaveEventPercentKilled waveEvent)
	{
		// Without this guard, Dictionary.Add would throw on a repeat event.
		if(!events.Contains(waveEvent))
		{
			events.Add(waveEvent);

			eventColors.Add(waveEvent, Imaging.randomOpaqueColor);
		}
	}

	public void Unregister(AttackWaveEventPercentKilled waveEvent)
	{
		events.Remove(waveEvent);
		eventColors.Remove(waveEvent);
	}

	private void OnGUI()
	{
		Rect row = new Rect(4, 4, Screen.width - 8, 20);

		for(int i = 0; i < events.Count; i++)
		{
			AttackWaveEventPercentKilled evt = events[i];

			Color col = evt.completed ? Color.grey : eventColors[evt];

			col.a = 0.3f;
			GUI.color = col;
			
			GUI.DrawTexture(row, Imaging.blankTexture);
			
			// The alpha goes from 0.3 to 0.6, and the fill width scales with progress: at 0.5,
			// half the row.
			col.a *= 2;
			GUI.color = col;
			
			GUI.DrawTexture(new Rect(row.x, row.y, row.width * evt.progress, row.height), Imaging.blankTexture);

			Rect labelRect = row;
			
			labelRect.x += 10;
			GUI.color = Color.white;
			GUI.Label(labelRect, "[" + i + "] " + evt.gameObject.name);

			labelRect.x += 350;
			// Mode 0 shows damage values, and any other mode shows kill counts.
			string required = (int)evt.killRequirementMode == 0 ? evt.damageRequired.ToString("00") : evt.modifiedKillsToComplete.ToString();
			GUI.Label(labelRect, "Required: " + required);

			labelRect.x += 90;
			string remaining = (int)evt.killRequirementMode == 0 ? evt.damageRemaining.ToString("00") : evt.killsRemaining.ToString();
			GUI.Label(labelRect, "| Remaining: " + remaining);
			
			// Each row is 20 pixels tall with a 4-pixel gap.
			row.y += 24;
		}	
	}
	#endregion
}
