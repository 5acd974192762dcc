/*
 * Holds a character's texture, name and identifier; the HUD character icon reads the texture from
 * here.
 */
using UnityEngine;

public class CharacterInfo : MonoBehaviour {
	
	public Texture2D characterTexture;
	public string characterName = "_Perseus";	
	public int characterIdentifier;
	
}
