/*
 * Holds a combatant reference and lazily finds the object tagged PlayerTag, caching it once found.
 */
using UnityEngine;

public class AI_I_Chimera_Player_FireAttack : MonoBehaviour
{
    public Combatant combatant;

    private GameObject _player;
    GameObject player
    {
        get
        {
            if (_player == null)
            {
                _player = GameObject.FindWithTag("PlayerTag");
            }
            return _player;
        }
    }


}
