/*
 * On Start, multiplies the normalized speed of each named animation state on kronos or its
 * children, e.g. 1 becomes 10.
 */
using UnityEngine;

public class SpiceUpKronos : MonoBehaviour
{
	public GameObject kronos;
	public string[] animations;
	public float animationSpeedMultiplier = 10.0f;
	
	void Start ()
	{
		var a = kronos.GetComponentInChildren<Animation>();
		foreach (var animName in animations) {
			var animState = a[animName];
			animState.normalizedSpeed *= animationSpeedMultiplier;
		}	
	}
}
