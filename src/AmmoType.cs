using UnityEngine;

public enum AmmoType {
	Knives,
	Arrows,
	Mana
}
