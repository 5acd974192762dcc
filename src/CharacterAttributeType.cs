/*
 * Names the two character attribute kinds, SPEED and STRENGTH.
 */
using UnityEngine;

public enum CharacterAttributeType {
	SPEED, STRENGTH
}
