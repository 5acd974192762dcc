/*
 * Serializable data for one selectable character: display name, id, attribute list and selection
 * animation names.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CharacterSelectionInfo
{
    public string name;    
    public CharacterId id;

    public List<CharacterAttribute> attributes = new List<CharacterAttribute>();

    public string selectionAnimationLeft;
    public string selectionAnimationRight;

    public float GetAttribute(CharacterAttributeType type)
    {
        // Needs an attribute of that type in the list; otherwise Find returns null and reading
        // value throws.
        return attributes.Find(ca => ca.type == type).value;
    }
}
