using UnityEngine;

public static class Extensions 
{
	/// <summary>
	/// True only in the editor, when a DebugEnabler found through the parents has enableDebug set.
	/// </summary>
	public static bool DebugMe(this Component subject)
	{
		if( !Application.isEditor ) return false;
		
		var debugHandler = Hierarchy.GetComponentInParents<DebugEnabler>(subject.transform);
		return debugHandler != null && debugHandler.enableDebug;
	}

	/// <summary>
	/// The colour with its alpha replaced.
	/// </summary>
	public static Color SetA(this Color color, float a)
	{
		// Color is a struct, so the caller's value is unchanged.
		color.a = a;
		return color;
	}
}
