/*
 * A self-contained brain for fake fighters. After a random delay of 0 to 5 seconds it runs a loop
 * each frame that prefers the get-hit behaviour, then the attack, and otherwise idle. It calls
 * Deactivate and Activate only when the choice changes. There is no instinct or override layer.
 */
using UnityEngine;
using System.Collections;
using System;

public class AI_BehaviourPrioritizer_Fake : MonoBehaviour
{
    public AI_B_FakeGetHit fakeGetHit;
    public AI_B_FakeAttack fakeAttack;
    public AI_B_Idle idle;

    protected AI_Behaviour currentBehaviour;
    public CharacterEvents characterEvents;

    protected AI_Behaviour GetBehaviour()
    {
        if (fakeGetHit.IsValid())
        {
            return fakeGetHit;
        }

        if (fakeAttack.IsValid())
            return fakeAttack;

        return idle;
    }

    IEnumerator Start()
    {
        // The random delay staggers the start of several fakes so they do not switch in the same
        // frame.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 5f));
        StartCoroutine("Behave");
    }

    IEnumerator Behave()
    {
        while (true)
        {
            AI_Behaviour newBehaviour = GetBehaviour();

            // An unchanged choice keeps the current behaviour active and only calls Behave.
            if (newBehaviour != currentBehaviour)
            {
                if (currentBehaviour != null)
                    currentBehaviour.Deactivate();
                newBehaviour.Activate();
                currentBehaviour = newBehaviour;
            }

            if (currentBehaviour != null)
            {
                currentBehaviour.Behave();
            }

            yield return null;
        }
    }
}
