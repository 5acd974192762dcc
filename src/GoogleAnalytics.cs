/*
 * Sends analytics events by evaluating a JavaScript snippet that pushes a _trackEvent call onto
 * the page's tracker queue. Standalone builds send nothing. Each overload adds one more field: the
 * action text, then the label, then an integer value.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GoogleAnalytics
{
	public enum Action
	{
		SCENE_LOAD,
		SELECT_CHARACTER,
		WAVE_FINISH,
		DEATH
	}
	
	public const string TRACKER_OBJECT = "googleTracker";
	private static Dictionary<Action, string> actions;
	
	static GoogleAnalytics()
	{
		actions = new Dictionary<Action, string>();
		actions.Add(Action.SCENE_LOAD, "Scene loaded");
		actions.Add(Action.SELECT_CHARACTER, "Character selected");
		actions.Add(Action.WAVE_FINISH, "Wave finished");
		actions.Add(Action.DEATH, "Player died");
	}
	
	public static void LogEvent(Action action)
	{
		if (GameSettings.isStandalone) return;
		// Doubled braces are literal braces for string.Format.
		string code = "(function() {{ {0}.push(['_trackEvent', 'UnityEvent', '{1}']); }})();";
		Application.ExternalEval(string.Format(code, TRACKER_OBJECT, actions[action]));
	}
	
	public static void LogEvent(Action action, string label)
	{
		if (GameSettings.isStandalone) return;
		string code = "(function() {{ {0}.push(['_trackEvent', 'UnityEvent', '{1}', '{2}']); }})();";
		Application.ExternalEval(string.Format(code, TRACKER_OBJECT, actions[action], EscapeJs(label)));
	}
	
	public static void LogEvent(Action action, string label, int value)
	{
		if (GameSettings.isStandalone) return;
		string code = "(function() {{ {0}.push(['_trackEvent', 'UnityEvent', '{1}', '{2}', {3}]); }})();";
		// The integer is inserted without quotes, as a JavaScript number.
		Application.ExternalEval(string.Format(code, TRACKER_OBJECT, actions[action], EscapeJs(label), value)); 
	}
	
	private static string EscapeJs(string text)
	{
		if (text == null) return null;
		// Backslashes are escaped first so that the escapes added for quotes and line breaks are
		// not doubled.
		return text.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
	}
}
