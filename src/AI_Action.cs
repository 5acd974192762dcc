/*
 * An empty MonoBehaviour base class that most of the action components here derive from.
 */
using UnityEngine;

public class AI_Action : MonoBehaviour
{

}
