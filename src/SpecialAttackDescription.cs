using UnityEngine;

/* 
 * Special head chomp attack for the dragon.
 */
public class SpecialAttackDescription : AmmoBasedWeaponDescription {	
}
