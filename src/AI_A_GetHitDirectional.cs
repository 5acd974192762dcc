/*
 * Chooses a left or right hit reaction from the side the impact pushes toward, relative to the
 * character's right. It then plays a random clip from that set and keeps isPlaying true until the
 * clip stops.
 */
using UnityEngine;
using System.Collections;

public class AI_A_GetHitDirectional : AI_A_GetHit
{
    public new Animation animation;

    private Transform _trans;
    private Transform trans
    {
        get
        {
            if (_trans == null)
            {
                _trans = transform;
            }
            return _trans;
        }
    }

    public string[] hurtAnimationsRight = new string[] { "gethit1", "gethit2" };
    public string[] hurtAnimationsLeft = new string[] { "gethit1", "gethit2" };

    protected override IEnumerator DoGetHit(DamageInfo damageInfo)
    {
        string[] hurtAnimations = GetDirectionalAnimations(damageInfo);

        currentAnimation = Arrays.PickRandom(hurtAnimations);

        AnimationState anis = animation[currentAnimation];

        anis.normalizedTime = 0f;

        animation.CrossFade(currentAnimation);

        isPlaying = true;

        // Polls once per frame, so isPlaying stays true for the whole clip.
        while (animation.IsPlaying(currentAnimation))
        {
            yield return null;
        }

        isPlaying = false;
    }

    private string[] GetDirectionalAnimations(DamageInfo damageInfo)
    {
        Vector3 directionVector = Math.FlattenY(trans.right).normalized;

        Vector3 damageDirection = Math.FlattenY(damageInfo.impactInfo.impactVector).normalized;

        // Both vectors are flattened and normalized, so only horizontal direction matters; for
        // example, an impact pushing along the character's right gives 1 and picks the left set.
        float value = Vector3.Dot(directionVector, damageDirection);

        // A value of exactly zero, as for a hit from straight ahead or behind, falls to the right
        // set.
        if (value > 0f)
        {
            return hurtAnimationsLeft;
        }
        else
        {
            return hurtAnimationsRight;
        }
    }
}
