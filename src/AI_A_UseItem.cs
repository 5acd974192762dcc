/*
 * A placeholder action component with no fields or behaviour of its own.
 */
using UnityEngine;

public class AI_A_UseItem : AI_Action
{

}
