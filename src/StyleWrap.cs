/*
 * Two wrap modes for styled content: clamp or repeat.
 */
using UnityEngine;

public enum StyleWrap {
	clamp,
	repeat
}
