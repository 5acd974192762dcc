/*
 * Plays a random hit reaction from a single list, restarting it from its first frame. isPlaying
 * stays true until the animation system reports that the clip has stopped.
 */
using UnityEngine;
using System.Collections;

public class AI_A_GetHit_Simple : AI_A_GetHit
{
    public new Animation animation;

    public string[] hurtAnimations = new string[] { "gethit1", "gethit2" };

    protected override IEnumerator DoGetHit(DamageInfo damageInfo)
    {
        currentAnimation = Arrays.PickRandom(hurtAnimations);

        AnimationState anis = animation[currentAnimation];

        anis.normalizedTime = 0f;

        animation.CrossFade(currentAnimation);

        isPlaying = true;

        while (animation.IsPlaying(currentAnimation))
        {
            yield return null;
        }

        isPlaying = false;
    }
}
