using UnityEngine;

/// <summary>
/// Flag that Extensions.DebugMe reads, in the editor, for components under this object.
/// </summary>
public class DebugEnabler : MonoBehaviour
{
	public bool enableDebug;
}
