/*
 * Identifies a character as one of two named values.
 */
using UnityEngine;

public enum CharacterId {
	Perseus,
	Andromeda
}
