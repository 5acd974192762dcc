/*
 * Stages a creature's entrance. It registers a cutscene and, if Kronos exists, waits for it to
 * appear and deliver a fireball. It then plays a rumble, camera shakes, and appear and crater
 * effects, and moves both the visible graphic and the navigation transform forward while the spawn
 * clip plays. A time modifier is held during the last part of the move and released once the clip
 * is halfway through. After a one-second pause the creature becomes ready, the post-spawn threat
 * level is applied and the cutscene ends.
 */
using UnityEngine;
using System.Collections;

public class AI_A_SpawnSequence_Chimera : AI_A_SpawnSequence_Fireball
{
    public Combatant combatant;

    public new Renderer renderer;
    public Transform graphic;
    public Transform startPosition;
    public Transform endPosition;
    public Transform effectPosition;
    public GameObject appearPrefab;
    public GameObject craterPrefab;

    public float threatLevelAfterSpawn = 1f;

    public string spawnAnimation = "Ground-Spawn";
    public string idleAnimation = "Ground-Idle";

    public AudioAsset rumbleSFX;
    public AudioPlayer rumblePlayer;

    public new Animation animation;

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

    private CutsceneManager _cutsceneManager;
    private CutsceneManager cutsceneManager
    {
        get { return _cutsceneManager ?? (_cutsceneManager = Hierarchy.GetComponentWithTag<CutsceneManager>()); }
    }

    protected override IEnumerator DoSequence()
    {
        cutsceneManager.AddCutscene(this);

        if (kronos != null)
        {
            // Sync with Kronos appearing
            yield return kronos.WaitForAppear();
            kronos.RegisterForSpawn(this);

            // Waits frame by frame until Spawn hands over the fireball.
            while (fireball == null) { yield return null; }

            fireball.Launch(transform.position);

            // Wait until it arrived all the way
            yield return fireball.WaitUntilReady();
        }

        // HACK Wait a couple of frames until the fireball is really visible
        yield return null;
        yield return null;

        rumblePlayer.PlayAsset(rumbleSFX);

        CameraShaker camShake = cameraSys.GetComponent("CameraShaker") as CameraShaker;

        // Two overlapping shakes, one long and one short.
        camShake.Shake(0.2f, 30, 1.5f);
        camShake.Shake(0.5f, 5, 0.5f);

        // Instantiate the effect.
        Vector3 effectPos = effectPosition.position;

        GameObject eff = (GameObject) Instantiate(appearPrefab, effectPos, Quaternion.identity);
        // Flattened so the effect faces the creature's heading but stays level.
        eff.transform.forward = Math.FlattenY(transform.forward);
        Instantiate(craterPrefab, effectPos, Quaternion.identity);

        // Init animation
        AnimationState anis = animation[spawnAnimation];

        anis.normalizedTime = 0f;

        // The clip was rewound just above, so the blend starts it from the beginning.
        animation.Blend(spawnAnimation);

        // Inject offset at start
        graphic.position = startPosition.position;
        graphic.forward = startPosition.forward;
        renderer.enabled = true;

        Transform navTrans = combatant.navigationEntity.connectedTransform;

        Vector3 startPos = navTrans.position;

        // Inject offset at end
        Vector3 endPos = navTrans.position + (navTrans.forward * 6f);

        Timer timer = new Timer(0.65f);

        bool timeModified = false;

        // Move to end position
        while (timer)
        {
            // The graphic eases out between the markers while the body moves linearly, so the two
            // move at different paces during the move.
            float frac = EasingFunction.easeOut.Ease(timer.progress);
            graphic.position = Vector3.Lerp(startPosition.position, endPosition.position, frac);
            graphic.forward = Vector3.Lerp(startPosition.forward, endPosition.forward, frac);

            navTrans.position = Vector3.Lerp(startPos, endPos, timer.progress);

            // Fires once, at about 0.455 s of the 0.65 s move; the flag keeps later frames from
            // adding more modifiers.
            if (timer.progress > 0.7f && !timeModified)
            {
                TimeManager.AddTimeModifier(this, 0.2f);
                timeModified = true;
            }

            yield return null;
        }

        // Sets the exact end values after the loop, whatever progress value was last sampled.
        graphic.position = endPosition.position;
        graphic.forward = endPosition.forward;
        navTrans.position = endPos;

        while (anis.normalizedTime < 0.5f)
        {
            yield return null;
        }

        animation.Blend(spawnAnimation, 0f);
        animation.Blend(idleAnimation);

        // Released before the one-second wait, so that wait runs after the modifier is gone.
        TimeManager.RemoveTimeModifier(this);

        // Delay walking towards target.
        yield return new WaitForSeconds(1f);

        ready = true;

        combatant.threatLevel = threatLevelAfterSpawn;

        cutsceneManager.RemoveCutscene(this);
    }
}
