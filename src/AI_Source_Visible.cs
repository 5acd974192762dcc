/*
 * Defines a component that has no members at all.
 */
using UnityEngine;

public class AI_Source_Visible : MonoBehaviour {
	
}
