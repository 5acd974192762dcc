/*
 * Selects between two fader implementations, GUI-based or mesh-based.
 */
using UnityEngine;

public enum FaderMode {
	GUI_FADER,
	MESH_FADER
}
