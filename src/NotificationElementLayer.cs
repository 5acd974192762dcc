/*
 * Two notification layers, Default and Secondary.
 */
using UnityEngine;

public enum NotificationElementLayer {
	Default,
	Secondary
}
