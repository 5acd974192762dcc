/*
 * Vertical direction: none, up or down.
 */
using UnityEngine;

public enum VerticalDirection {
    NONE,
    UP,
    DOWN
}
