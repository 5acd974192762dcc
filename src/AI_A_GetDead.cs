/*
 * Plays one randomly chosen death animation from its start with a crossfade; DoAction only starts
 * it and returns at once.
 */
using UnityEngine;

public class AI_A_GetDead : AI_Action
{
    public new Animation animation;

    private string currentAnimation = string.Empty;

    public string[] deathAnimations = new string[] { "death1", "death1" };

    public void DoAction()
    {
        Die();
    }

    private void Die()
    {
        currentAnimation = Arrays.PickRandom(deathAnimations);

        AnimationState anis = animation[currentAnimation];

        // Rewinds the clip so a previously played death animation starts again from the beginning.
        anis.normalizedTime = 0f;

        animation.CrossFade(currentAnimation);
    }
}
