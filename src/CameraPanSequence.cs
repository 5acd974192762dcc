/*
 * Plays a list of camera shots in order as a cutscene. For each shot it sets the script's duration
 * and cuts or crossfades to it on the shot's layer, through the CameraControl found under the
 * object tagged CameraSystem. It then waits out the shot or until a key press skips it. Afterwards
 * each layer the shots used is faded out, the sequence is removed from the CutsceneManager, and
 * the completion events fire.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CameraPanSequence : MonoBehaviour
{
    CutsceneManager _cutsceneManager;
    CutsceneManager cutsceneManager
    {
        get
        {
            // Looked up on first use and cached after that.
            return _cutsceneManager ?? (_cutsceneManager = Hierarchy.GetComponentWithTag<CutsceneManager>());
     
        }
    }
    
	public bool autoPlay;
    public bool canSkip = true;
    
	public List<CameraShot> shots;
	
	public List<TriggeredEvent> eventsWhenCompleted = new List<TriggeredEvent>();

    bool completed;
	int index;
	CameraShot currentShot;
    CameraControl cameraControl;
    bool playing;
    	
	void Start()
	{
		cameraControl = GameObject.FindWithTag("CameraSystem").GetComponentInChildren<CameraControl>();
		if(autoPlay)
			StartCoroutine("WaitAndPlay");
	}

    /// <summary>
    /// Autoplay begins one frame after Start.
    /// </summary>
    IEnumerator WaitAndPlay()
    {
        yield return null;
        Play();
    }

    /// <summary>
    /// A second Play while the sequence runs does not restart it; the returned coroutine ends when
    /// the current run ends.
    /// </summary>
    public Coroutine Play()
    {
        if (!playing)
            return StartCoroutine("PlaySequence");
        else return StartCoroutine("WaitForFinish");
    }

    IEnumerator WaitForFinish()
    {
        while (playing)
            yield return null;
    }

    public Coroutine WaitUntilReady()
    {
        return StartCoroutine("WaitForReady");
    }

    IEnumerator WaitForReady()
    {
        while (playing)
            yield return null;
    }

    IEnumerator PlaySequence()
    {
        playing = true;

        cutsceneManager.AddCutscene(this);

        for (int i = 0; i < shots.Count; i++)
        {
            currentShot = shots[i];
            // The timer is made before the cut, and the crossfade is waited on, so fade time
            // counts as part of the shot's duration.
            var t = new Timer(currentShot.shotDuration, true);
            currentShot.cameraScript.duration = currentShot.shotDuration;

            // The cut is kept within 0 and the shot length, so a 3 second cut on a 2 second shot
            // becomes 2.
            currentShot.cutDuration = Mathf.Clamp(currentShot.cutDuration, 0, currentShot.shotDuration);

            if (currentShot.cutType == CameraCutType.crossfade)
            {
                yield return cameraControl.CrossFade(currentShot.cameraScript, currentShot.cutDuration, currentShot.layer, currentShot.easingType, true);
            }
            else
            {
                cameraControl.HardCut(currentShot.cameraScript, currentShot.layer);
            }
            
            bool skip = false;
            while (t && !skip)
            {
                if (canSkip)
                {
                    // Checked once per frame; a press ends the wait and fires the shot's skip
                    // events.
                    skip = Input.anyKeyDown;
                }
                else
                {
                    skip = false;
                }
                yield return null;
            }

            if (skip)
                currentShot.OnSkip();

        }

        // Every layer the shots used fades out, giving the camera back to the layers below.
        foreach (int layer in shots.Select(s => s.layer).Distinct())
            cameraControl.CrossFade(null, currentShot.cutDuration, layer);

        // Cleared before the completion events fire, so an event can call Play and start a new
        // run.
        playing = false;
        cutsceneManager.RemoveCutscene(this);

        foreach (var te in eventsWhenCompleted)
        {
            te.Trigger();
        }
    }
}
