/*
 * Serializable pair of an attribute type and its float value, as listed in CharacterSelectionInfo.
 */
using UnityEngine;

[System.Serializable]
public class CharacterAttribute
{
    public CharacterAttributeType type;
    public float value;
}
