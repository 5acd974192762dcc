/*
 * Runs a stun as one coroutine: a fall-down clip, an optional concurrent knockback, a wait for the
 * stun timer, then a stand-up clip. New stuns are ignored while one is in progress. isPlaying
 * combines the fall flag with the stun flag, so it stays true from the fall until the stand-up
 * completes.
 */
using UnityEngine;
using System.Collections;

public class AI_A_GetStunned : AI_Action
{
    // Component
    public new Animation animation;
    public NavigationEntity navigationEntity;

    public float stunTime = 1.5f;
    public string fallDownAnimation;
    public string standUpAnimation;

    private bool _isPlaying;
    private bool _isStunned;

    public bool isPlaying
    {
        get { return _isPlaying || _isStunned; }
    }

    private string currentAnimation = string.Empty;

    public void GetStunned(DamageInfo damageInfo)
    {
        // Prevents restarting mid-stun; the flag clears only after the stand-up finishes.
        if (!_isStunned)
        {
            StartCoroutine("DoGetStunned", damageInfo);
        }
    }

    private IEnumerator DoGetStunned(DamageInfo damageInfo)
    {
        currentAnimation = fallDownAnimation;

        AnimationState anis = animation[currentAnimation];

        anis.normalizedTime = 0f;

        animation.CrossFade(currentAnimation);

        _isPlaying = true;
        _isStunned = true;

        // Repulse
        RepulseForce repForce = damageInfo.repulseForce;

        // Knockback runs as a separate coroutine alongside the fall, so both happen at once.
        if (repForce.repulseTime > 0f)
        {
            StartCoroutine("Repulse", repForce);
        }

        // Created together with the fall, so the stun time counts from the start of the fall, not
        // from its end.
        Timer timer = new Timer(stunTime);

        while (anis.normalizedTime < 1f)
        {
            yield return null;
        }

        // The fall has finished, but isPlaying still reports true through _isStunned.
        _isPlaying = false;

        while (timer)
        {
            yield return null;
        }

        currentAnimation = standUpAnimation;

        anis = animation[currentAnimation];

        anis.normalizedTime = 0f;

        animation.CrossFade(currentAnimation);

        // We wait until standing up is complete
        while (anis.normalizedTime < 1f)
        {
            yield return null;
        }

        // Fades the stand-up clip's weight to zero so it stops contributing once the stun ends.
        animation.Blend(currentAnimation, 0f);

        _isStunned = false;
    }

    private IEnumerator Repulse(RepulseForce repulseForce)
    {
        float repTime = repulseForce.repulseTime;
        Vector3 repForce = repulseForce.repulseForce;

        Timer t = new Timer(repTime);

        while (t)
        {
            // Scaled by frame time, so the vectors passed over the whole timer sum to about
            // repulseForce × repulseTime; for example, 10 × 0.5 gives 5 along the force direction.
            Vector3 force = repForce * Time.deltaTime;

            navigationEntity.ApplyExternalForce(force);
            
            yield return null;
        }
    }
}
