/*
 * Base for one-shot spawn sequences. StartSequence launches the DoSequence coroutine, and callers
 * wait on ready, which subclasses set when their sequence ends.
 */
using UnityEngine;
using System.Collections;

public class AI_A_SpawnSequence : AI_Action
{
    protected virtual IEnumerator DoSequence()
    {
        yield break;
    }

    private bool _ready;
    public bool ready
    {
        get { return _ready; }
        protected set { _ready = value; }
    }

    private bool playing;

    /// <summary>
    /// When already ready this returns null, and yielding null waits just one frame.
    /// </summary>
    public Coroutine WaitUntilReady()
    {
        if (_ready)
        {
            return null;
        }
        else
        {
            return StartCoroutine("WaitForReady");
        }
    }

    protected virtual IEnumerator WaitForReady()
    {
        while (!_ready)
        {
            yield return null;
        }
    }

    public void StartSequence()
    {
        // playing is never cleared, so each component runs its sequence at most once.
        if (playing)
        {
            return;
        }

        playing = true;

        StartCoroutine("DoSequence");
    }
}
