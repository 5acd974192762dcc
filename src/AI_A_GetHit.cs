/*
 * Base hit-reaction action. DoAction starts the DoGetHit coroutine by name, and in this class that
 * coroutine only waits one frame. Subclasses override it to play a reaction and drive isPlaying.
 */
using UnityEngine;
using System.Collections;

public class AI_A_GetHit : AI_Action
{
    private bool _isPlaying;

    public bool isPlaying
    {
        get { return _isPlaying; }
        protected set { _isPlaying = value; }
    }

    protected string currentAnimation = string.Empty;

    public virtual void DoAction(DamageInfo damageInfo)
    {
        StartCoroutine("DoGetHit", damageInfo);
    }

    protected virtual IEnumerator DoGetHit(DamageInfo damageInfo)
    {
        yield return null;
    }
}
