/*
 * Base class for character components. It lazily finds and caches the Character, first among
 * children and then among parents, and caches its own transform. Gizmos are drawn through the
 * overridable DrawGizmos only when the character's debug level is not NONE.
 */
using UnityEngine;

// provides a reference to the Character class
public abstract class CharacterScript : MonoBehaviour {

    // derived from  FPSCharacter
    public Transform trans
    {
        get
        {
            if (_trans == null)
            {
                _trans = transform;
            }

            return _trans;
        }
    }

    Transform _trans;

    public Character character
    {
        get
        {
            if (_character == null)
            {
                _character = GetComponentInChildren<Character>();
                // The parent chain is the fallback, so the script can sit above or below the
                // Character.
                if (_character == null) _character = Hierarchy.GetComponentInParents<Character>(trans);
            }

            return _character;
        }
    }
    Character _character;

    #region drawing    
    void OnDrawGizmos()
    {
        if (character.debugLevel != Character.DebugLevel.NONE)
        {            
            DrawGizmos();
        }
    }
    
    protected virtual void DrawGizmos()
    {
        // place implementation in subclasses
    }

    #endregion    
}
