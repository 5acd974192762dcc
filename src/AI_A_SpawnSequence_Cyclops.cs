/*
 * Walks a creature's graphic from a start marker to an end marker over four seconds, then plays an
 * attack clip for two seconds. Afterward it hands the camera back to the main view, re-enables
 * player input, applies the post-spawn threat level and sets ready. It finds the camera control
 * and the player input by tag at run time.
 */
using UnityEngine;
using System.Collections;

public class AI_A_SpawnSequence_Cyclops : AI_A_SpawnSequence
{
    // HACK this is very special, because it needs references from the level only

    // Actor components
    public Combatant combatant;

    public new Renderer renderer;
    public Transform graphic;
    public Transform startPosition;
    public Transform endPosition;
    public new Animation animation;

    public float threatLevelAfterSpawn = 1f;

    public string walkAnimation = "Cyclops-Walking";
    public string attackAnimation = "Cyclops-Attack";

    private CameraControl _camControl;
    private GameObject _cameraSys;
    private GameObject cameraSys
    {
        get
        {
            if (_cameraSys == null)
            {
                _cameraSys = GameObject.FindWithTag("CameraSystem");
            }
            return _cameraSys;
        }
    }

    protected override IEnumerator DoSequence()
    {
        _camControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraSystem");

        // Inject offset
        graphic.position = startPosition.position;
        graphic.forward = startPosition.forward;
        renderer.enabled = true;

        // Sets the attack clip to zero weight with no fade, so it contributes nothing during the
        // walk.
        animation.Blend(attackAnimation, 0f, 0f);

        animation.Blend(walkAnimation);

        Timer timer = new Timer(4f);

        // Move to end position
        while (timer)
        {
            // Linear interpolation; at 2 of the 4 seconds the graphic is halfway between the
            // markers.
            graphic.position = Vector3.Lerp(startPosition.position, endPosition.position, timer.progress);
            graphic.forward = Vector3.Lerp(startPosition.forward, endPosition.forward, timer.progress);
            yield return null;
        }

        graphic.position = endPosition.position;
        graphic.forward = endPosition.forward;

        // Init animation
        AnimationState anis = animation[attackAnimation];

        anis.normalizedTime = 0f;

        animation.Blend(walkAnimation, 0f);
        animation.Blend(attackAnimation);

        yield return new WaitForSeconds(2f);

        animation.Blend(attackAnimation, 0f);

        // Layer 0 is removed before the hard cut to the main camera script.
        _camControl.RemoveLayer(0);
        _camControl.HardCut(_camControl.mainScript, 0);

        CharacterInput input = Hierarchy.GetComponentWithTag<CharacterInput>("PlayerCharacter");
        input.EnableInput();

        combatant.threatLevel = threatLevelAfterSpawn;

        // Set last, so anything waiting on ready resumes only after the camera and input are
        // restored.
        ready = true;
    }
}
