/*
 * Base for scene actions that other components fire by calling Trigger.
 */
using UnityEngine;

public abstract class TriggeredEvent : MonoBehaviour
{
	public abstract void Trigger();
}
