/*
 * Base for character actions whose permission flag is switched on and off from outside.
 */
using UnityEngine;

public abstract class CharacterAction : CharacterScript
{
	protected bool allowed { get; private set; }
	public void Allow() { allowed = true; }
	public void Disallow() { allowed = false; }
}
