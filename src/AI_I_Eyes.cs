/*
 * Sends the travel component toward the first navigation entity found under objects tagged
 * Character. Until one is found it retries every Update, and after that it issues MoveTo every
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI_I_Eyes : MonoBehaviour
{
    AI_A_Travel travel;
    INavigationEntity target;

    void Awake()
    {
        travel = GetComponentInChildren<AI_A_Travel>();
        target = GetTarget();
    }

    void Update()
    {
        if(target != null)
        {
            travel.MoveTo(target);
        }
        else
        {
            target = GetTarget();
        }
    }

    INavigationEntity GetTarget()
    {
        // Returns the first match in list order, not the nearest; null if no tagged object has a
        // NavigationEntity below it.
        List<AI_Source_Visible> targets = Hierarchy.GetComponentsWithTag<AI_Source_Visible>("Character");
        foreach (AI_Source_Visible t in targets)
        {
            NavigationEntity target = t.GetComponentInChildren<NavigationEntity>();
            if (target != null)
            {
                return target;
            }
        }
        return null;
    }
}
