/*
 * Runs the player's death sequence when the character's death event fires. It raises PlayerDead,
 * registers a cutscene and starts the camera pan alongside. It applies a 0.5 time modifier while a
 * random death animation plays, then waits for the pan, fades out and raises CleanupPlayer.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

public class CharacterPlayerDead : CharacterScript
{
	public CharacterEvents characterEvents;
	public string[] deathAnimations;
	public CameraPanSequence panSequence;
    private CutsceneManager _cutsceneManager;
    private CameraControl _cameraControl;

    protected CutsceneManager cutsceneManager
    {
        get { return _cutsceneManager ?? (_cutsceneManager = Hierarchy.GetComponentWithTag<CutsceneManager>()); }
    }

    private CameraControl cameraControl
    {
        get
        {
            if (_cameraControl == null)
                _cameraControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraSystem");
            return _cameraControl;
        }
    }

    private void Start()
	{
        characterEvents.deathEvent.Subscribe(OnDeath);
	}

    public void OnDeath(DamageInfo damageInfo)
	{
        StartCoroutine("DoDeathSequence");
	}

    IEnumerator DoDeathSequence()
    {
        GameEvents.OnGameStateEvent(GameEventType.PlayerDead);

        cutsceneManager.AddCutscene(this);
        // Started as a separate coroutine, so the pan begins after its short timer while the death
        // animation goes on in parallel.
        StartCoroutine("StartPanSequence");
		
		// The modifier is registered under this object and removed once the animation reaches its
		// end.
		TimeManager.AddTimeModifier(this, 0.5f);
		
		string death = Arrays.PickRandom(deathAnimations);
		AnimationState anis = character.animations[death];
		anis.normalizedTime = 0;
		character.animations.Blend(death, 1, 0.5f);
		// normalizedTime was reset to 0 above, so this loop waits for one full play of the chosen
		// clip.
		while (anis.normalizedTime < 1)
		{
			yield return null;
		}
		
		TimeManager.RemoveTimeModifier(this);

        yield return panSequence.WaitUntilReady();
        
        Fader.Clear();
		yield return Fader.FadeOut(1f);
        // The cutscene is released only after the fade-out has finished, and CleanupPlayer is
        // raised last.
        cutsceneManager.RemoveCutscene(this);

        GameEvents.OnGameStateEvent(GameEventType.CleanupPlayer);
    }

    IEnumerator StartPanSequence()
    {
        Timer timer = new Timer(0.1f);
        while (timer)
        {
            yield return null;
        }
        panSequence.Play();
    }
}
