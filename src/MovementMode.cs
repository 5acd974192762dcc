/*
 * Movement style selector with two values, Human and Zombie.
 */
using UnityEngine;

public enum MovementMode {
	Human,
	Zombie
}
