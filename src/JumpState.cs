/*
 * Jump phases: idle, pre-jump, in the air and landing.
 */
using UnityEngine;

public enum JumpState {
    IDLE,
    PREJUMP,
    IN_AIR,
    LAND
}
