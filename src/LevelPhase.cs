/*
 * Base for a level's sequence of phases. ActivatePhase waits until no cutscene is playing, then
 * sets running, whose setter clears completed and failed and calls OnActivate. Setting completed
 * or failed to true stops the phase and then unlocks or stops the listed phases. Subclasses fill
 * in the virtual hooks, and each property fires its side effects only when its value actually
 * changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class LevelPhase : MonoBehaviour
{
    protected CameraControl _cameraControl;
    protected CameraControl cameraControl
    {
        get {
            if(_cameraControl == null)
            {
                _cameraControl = GameObject.FindWithTag("CameraSystem").GetComponentInChildren<CameraControl>();
            }
            return _cameraControl;
        }
    }

    public List<LevelPhase> unlocks;
    public List<LevelPhase> deactivates;
    public List<LevelPhase> unlockOnFailure;

    public List<TriggeredEvent> eventsOnStart;
	
	private CutsceneManager _cutsceneManager;
	protected CutsceneManager cutsceneManager
	{
		get {
			return _cutsceneManager ?? (_cutsceneManager = Hierarchy.GetComponentWithTag<CutsceneManager>());
		}
	}

    private bool _completed;
    public bool completed
    {
        get { return _completed; }
        set
        {
            // Only a change to true triggers Complete; setting false, or true again, does nothing
            // else.
            if (_completed != value)
            {
                _completed = value;
                if (_completed)
                {
                    Complete();
                }
            }
        }
    }

    private bool _failed;
    public bool failed
    {
        get { return _failed; }
        set
        {
            if (_failed != value)
            {
                _failed = value;
                if (_failed)
                {
                    Fail();
                }
            }
        }
    }

    /// <summary>
    /// Being public, this can be set in the scene; OnStart activates such a phase one frame after
    /// Start, bypassing the setter.
    /// </summary>
    public bool _running = false;
    public bool running
    {
        get { return _running;  }
        private set
        {
            if (_running != value)
            {
                _running = value;
                UpdateRunning();
            }
        }
    }

    void UpdateRunning()
    {
        if (_running)
        {
            completed = false;
            failed = false;

            OnActivate();
        }
        else
        {
            OnDeactivate();
        }
    }

    public void ActivatePhase(MonoBehaviour activator)
    {
        StartCoroutine("WaitAndActivate");
    }

    protected IEnumerator WaitAndActivate()
    {
        // Waits through any cutscene first; if the phase is already running, the setter does
        // nothing but eventsOnStart still fire.
        yield return StartCoroutine("WaitForActivate");

        running = true;

        Debug.Log("LEVEL PHASE '" + gameObject.name + " STARTED!");

        foreach (var te in eventsOnStart)
		{
            te.Trigger();
		}
    }

    protected virtual IEnumerator WaitForActivate()
    {
        while (cutsceneManager.inCutscene)
        {
            yield return null;
        }
    }

    void Complete()
    {
        // Stopping first calls OnDeactivate through the setter, only if the phase was running,
        // before OnCompleted.
        running = false;

        OnCompleted();

        foreach (var lp in unlocks)
        {
            // Unlocked phases wait for cutscenes before starting, while deactivated phases stop at
            // once.
            lp.ActivatePhase(this);
        }

        foreach (var lp in deactivates)
        {
            lp.running = false;
        }
    }

    void Fail()
    {
        running = false;

        OnFailure();

        foreach (var lp in unlockOnFailure)
        {
            // Failure successors start immediately through the setter, skipping the cutscene wait
            // and their eventsOnStart.
            lp.running = true;
        }
    }

    void Start()
    {
        StartCoroutine("OnStart");
    }

    IEnumerator OnStart()
    {
        Initialize();

		yield return null;
		
        if (_running)
        {
            completed = false;
            failed = false;

            OnActivate();
        }

        if (_completed)
        {
            Complete();
        }
    }
	
	public void Reset()
	{
		completed = false;
		failed = false;
		// Cleared on the field so OnDeactivate isn't called; OnStart then runs Initialize again.
		_running = false;
		
		OnReset();
		
        StartCoroutine("OnStart");
	}

    public virtual void Initialize()
    {
        
    }

    public virtual void OnActivate()
    {
    }

    public virtual void OnDeactivate()
    {

    }

    public virtual void OnCompleted()
    {
    }

    public virtual void OnFailure()
    {
    }
	
	public virtual void OnReset()
	{
		
	}
}
