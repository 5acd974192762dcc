/*
 * Kinds of GUI style elements, from image and button through label and identifier.
 */
using UnityEngine;

public enum StyleType {
	image,
	button,
	toggle,
	textField,
	textArea,
	box,
	label,
	identifier
}
