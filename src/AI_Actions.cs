/*
 * Gives one access point to the action components on the same GameObject, looking each one up on
 * first use and caching it. If a component is missing, its property returns null and repeats the
 * lookup on every later access until one exists. travel returns whichever AI_A_Travel subclass is
 * attached, such as AI_A_TravelTransform.
 */
using UnityEngine;

public class AI_Actions : MonoBehaviour
{
    private AI_A_FocusOn _focus;
    private AI_A_Travel _travel;
    private AI_A_Grounding _grounding;
    private AI_A_UseItem _useItem;

    public AI_A_FocusOn focus
    {
        get
        {
            if (_focus == null)
            {
                _focus = GetComponent<AI_A_FocusOn>();
            }
            return _focus;
        }
    }

    public AI_A_Travel travel
    {
        get
        {
            if (_travel == null)
            {
                _travel = GetComponent<AI_A_Travel>();
            }
            return _travel;
        }
    }

    public AI_A_Grounding grounding
    {
        get
        {
            if (_grounding == null)
            {
                _grounding = GetComponent<AI_A_Grounding>();
            }
            return _grounding;
        }
    }

    public AI_A_UseItem useItem
    {
        get
        {
            if (_useItem == null)
            {
                _useItem = GetComponent<AI_A_UseItem>();
            }
            return _useItem;
        }
    }
}
