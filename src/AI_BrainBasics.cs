/*
 * Declares a component that has no fields or behaviour of its own.
 */
using UnityEngine;

public class AI_BrainBasics : MonoBehaviour {

}
