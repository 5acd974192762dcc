/*
 * Multi-shot bow special that fires one projectile per target in a timed sweep. AcquireTargets
 * starts a slowed cutscene and a coroutine that gathers enemies in front of the action axis. That
 * coroutine pads the list with fake targets up to numberOfProjectiles, sorts it across the axis
 * and turns the character toward the first target. ReleaseArrow then runs LaunchProjectiles, which
 * turns to and fires at each target in order while emptying the shared list, then ends the
 * slowdown and cutscene and destroys the fakes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A target transform paired with its sort key, the dot of its flattened direction with
/// actionRight.
/// </summary>
[System.Serializable]
public class DottedTarget
{
	public Transform transform;
	public float dot;
	
	public DottedTarget(Transform transform, float dot)
	{
		this.transform = transform;
		this.dot = dot;
	}
}

public class SpecialBowDescription : ProjectileWeaponDescription
{
	public Combatant owner;
	public int numberOfProjectiles = 10;
	public float attackRadius = 10.0f;
	public float spreadAngle = 40.0f;
	public float fireDuration = 0.3f;

	public AudioAsset chargeSound;
    public AudioAsset specialSound;
    public AudioPlayer specialPlayer;

	private List<Projectile> projectiles = new List<Projectile>();
	private List<DottedTarget> allTargets = new List<DottedTarget>();
    private List<GameObject> fakies = new List<GameObject>();
	private Vector3 actionFwd, actionRight;
	private bool release;

    private ActionAxis _actionAxis;

    private ActionAxis actionAxis
    {
        get
        {
            return _actionAxis = _actionAxis ?? Hierarchy.GetComponentWithTag<ActionAxis>();
        }
    }
    
	/// <summary>
	/// Sorts by ascending dot, so targets lying furthest against actionRight are fired at first.
	/// </summary>
	private static int SortTargetDots (DottedTarget x, DottedTarget y)
	{
		return x.dot.CompareTo(y.dot);
	}

    private CombatantRegistration _registration;
    private CombatantRegistration registration
    {
        get
        {
            if (_registration == null)
            {
                _registration = Hierarchy.GetComponentWithTag<CombatantRegistration>();
            }

            return _registration;
        }
    }
		
	private CutsceneManager _cutsceneManager;
	protected CutsceneManager cutsceneManager
	{
		get
		{
			return _cutsceneManager = _cutsceneManager ?? Hierarchy.GetComponentWithTag<CutsceneManager>();
		}
	}

    private Transform _spawnTrans;

    /// <summary>
    /// Looked up by spawnLimbName on first use and cached.
    /// </summary>
    public Transform spawnTrans
    {
        get
        {
            if (this._spawnTrans == null)
            {
                this._spawnTrans = character.limbs.GetLimb(this.spawnLimbName);
            }

            return _spawnTrans;
        }
    }

	public void PrepareArrowSpecial()
	{
	}
	
	public void ReleaseArrowSpecial()
	{
        this.ReleaseArrow();
	}
	
	/// <summary>
	/// Adds a 0.5 time modifier keyed on this object, which LaunchProjectiles removes. The
	/// coroutine is started by name so that the StopCoroutine before it can cancel an earlier run.
	/// </summary>
	public void AcquireTargets()
    {
        specialPlayer.PlayAsset(chargeSound);
        cutsceneManager.AddCutscene(this);
        TimeManager.AddTimeModifier(this, 0.5f);

        this.StopCoroutine("DoAcquireTargets");
        this.StartCoroutine("DoAcquireTargets");
	}
    
    private IEnumerator DoAcquireTargets()
    {
        this.StopAim();
        this.projectiles.Clear();

        this.GetTargets(ref allTargets);
		this.SortTargets(ref allTargets);

		// Turns the character from its current facing toward the first target over 0.2 seconds,
		// then sets the facing exactly once the timer ends.
		Vector3 toFirst = (allTargets[0].transform.position - owner.position).FlattenY();
		Vector3 fwd = character.rootTransform.forward;
		Timer t = new Timer(0.2f);
		while (t)
		{
			character.rootTransform.forward = Vector3.Slerp(fwd, toFirst, t.progress);
			yield return null;
		}
		character.rootTransform.forward = toFirst;
	}
	
    /// <summary>
    /// Loops while targets is non-empty and removes each entry after handling it, so the list
    /// passed in ends empty. Each target gets totalDuration divided by the count: 0.3 s over 10
    /// targets gives 0.03 s each.
    /// </summary>
    private IEnumerator LaunchProjectiles(List<DottedTarget> targets, float totalDuration)
	{
        float interval = totalDuration / targets.Count;

		this.specialPlayer.PlayAsset(this.specialSound);

		Timer t;
		while (targets.Count > 0)
		{
			Transform target = targets[0].transform;

			// We only aim and fire if the target is there
			if (target != null)
			{
				t = new Timer(interval);

				// Rotate towards target first
				Vector3 toTarg = (target.position - owner.position).FlattenY();
				// The facing is slerped toward the target over the interval, then set exactly
				// before the shot.
				Vector3 fwd = this.character.rootTransform.forward;
				while (t)
				{
					this.character.rootTransform.forward = Vector3.Slerp(fwd, toTarg, t.progress);
					yield return null;
				}
				this.character.rootTransform.forward = toTarg;
				
				// Launch projectile
				GameObject go = (GameObject)GameObject.Instantiate(projectilePrefab, spawnTrans.position, spawnTrans.rotation);
	            Projectile projectile = go.GetComponent<Projectile>();
				
				// Fire Velocity
				if (target != null)
				{
					go.transform.forward = (target.position - spawnTrans.position).FlattenY();
				}

				// The projectile is first parented to the spawn limb, given the character root as
				// owner and disabled along with its effects. It is then unparented and enabled.
				this.InitializeProjectile(projectile);

				this.LaunchProjectile(projectile);
			}
			else
			{
				// A destroyed target still takes one interval, which keeps the sweep timing even.
				t = new Timer(interval);
				while (t)
				{
					yield return null;
				}
			}

			// Remove the target from the list
			targets.RemoveAt(0);
		}

        TimeManager.RemoveTimeModifier(this);
        cutsceneManager.RemoveCutscene(this);

        // Fake targets exist only for the length of this sweep.
        foreach (var f in fakies)
        {
            GameObject.Destroy(f);
        }
        fakies.Clear();
	}

	private void GetTargets(ref List<DottedTarget> targetList)
	{
        // Real targets are opposing combatants within attackRadius horizontally and in front of
        // actionFwd, up to numberOfProjectiles. The radius is compared squared, so 10 gives 100.
        // Their -2 dot is replaced in SortTargets.
        List<Combatant> enemies = this.registration.GetOpposingForce(owner.faction);

		actionFwd = this.actionAxis.forward.FlattenY().normalized;

        float sideDot = Vector3.Dot(owner.cachedTransform.forward, this.actionAxis.right);

        // actionRight is the axis's right when the owner's forward points against it, otherwise
        // the axis's left.
        Vector3 actionSide = sideDot < 0 ? this.actionAxis.right : this.actionAxis.left;

        actionRight = actionSide.FlattenY().normalized;

		targetList.Clear();

		float radiusSqr = attackRadius *attackRadius;
		
		foreach (Combatant target in enemies)
		{	
			if (targetList.Count >= numberOfProjectiles)
			{
				break;
			}

            Vector3 dir = (target.navigationEntity.position - this.owner.position).FlattenY();

            float sqrMag = dir.sqrMagnitude;
            if (sqrMag < radiusSqr)
            {
                float fwdDot = Vector3.Dot(dir, actionFwd);
                if (fwdDot > 0.0f)
                {
                    targetList.Add(new DottedTarget(target.cachedTransform, -2.0f));
                }
            }
		}

		// Insufficient amount of targets
		if (targetList.Count < numberOfProjectiles)
		{
			// Developer special
			while (targetList.Count < numberOfProjectiles)
			{
				float dot = -1;
				Vector3 c = Vector3.zero;
				// Points inside the unit circle on the ground plane are redrawn until they lie in
				// front of actionFwd. Scaling by 10 then places each fake within 10 units of the
				// owner.
				while (dot < 0)
				{
					Vector2 benCircIkkeKuler = UnityEngine.Random.insideUnitCircle;
					c = new Vector3(benCircIkkeKuler.x, 0, benCircIkkeKuler.y);
					dot = Vector3.Dot(c, actionFwd);
				}
				
				// We want this to be a reasonable ball gesture
				c *= 10.0f;

				// Each fake is a bare GameObject kept in fakies so that LaunchProjectiles can
				// destroy it.
				GameObject go = new GameObject("FakeTarget");

				go.transform.position = c + this.owner.position;
				this.fakies.Add(go);
				
				targetList.Add(new DottedTarget(go.transform, dot));
			}
		}
	}

	private void SortTargets(ref List<DottedTarget> targetList)
	{
		// Walks backwards so that RemoveAt on destroyed transforms does not skip the next entry.
		// Surviving entries get their dot recomputed against actionRight.
		for (int i = targetList.Count - 1; i >= 0; i--)
		{
			DottedTarget dt = targetList[i];

			Transform t = dt.transform;

			if (t == null)
			{
				targetList.RemoveAt(i);
			}
			else
			{
				Vector3 horizDir = (t.position - owner.position).FlattenY().normalized;
				dt.dot = Vector3.Dot(horizDir, actionRight);
			}
		}

		// Now sort
		targetList.Sort(SortTargetDots);
	}

	
	private void InitializeProjectile(Projectile projectile)
	{
	    projectile.trans.parent = spawnTrans;

	    projectile.SetOwner(character.rootTransform.gameObject);

        projectile.enabled = false;
        foreach (var e in projectile.effects)
        {
            e.Disable();
        }
    }

    private void LaunchProjectile(Projectile projectile)
    {
        projectile.trans.parent = null;

        projectile.enabled = true;
        foreach (var e in projectile.effects)
        {
            e.Enable();
        }
    }

	private IEnumerator WaitForRelease()
	{
		release= false;
		
		while (!release)
		{
			yield return null;
		}

		release = false;
	}

	/// <summary>
	/// Fires at allTargets as gathered by the last DoAcquireTargets; the sweep empties that list.
	/// </summary>
	public void ReleaseArrow()
    {
        release = true;
        this.StartCoroutine(LaunchProjectiles(allTargets, fireDuration));
	}
		
	public override void OnDeselected()
	{
		base.OnDeselected();
		
		// Cancels only a WaitForRelease coroutine that was started by name.
		this.StopCoroutine("WaitForRelease");
	}
}
