/*
 * Drives one lightning strike as a timed sequence of coroutines. Start launches it only when there
 * are target conductors. The rod first scales up over travelTime, then charges its glow over
 * lifeTime. It then hides its meshes and spawns one arc per conductor. Damage lands on each victim
 * after a delay set by distance and travelSpeed. The object destroys itself boltLifeTime after the
 * bolts appear. Update keeps the rod fixed above parent every frame, so parent must be assigned
 * before the first frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LightningRod : MonoBehaviour {

	public float travelTime = 1f, lifeTime = 1f, attackRadius = 20f, damage = 30f, travelSpeed = 20f, boltLifeTime = 1f;

	public AudioPlayer sfxplayer, chargePlayer;
	public AudioAsset lightningSfx, chargeSfx, blastSfx;

    public Combatant caster;  //assigned on launch
	public LayerMask layer;
	public GameObject bolt, glow;
	public Transform parent; //LightningRodProp, assigned on launch
	public ParticleEmitter electricity;
	private GameObject cameraSys;
	/// <summary>
	/// Fixed height above parent at which Update places the rod.
	/// </summary>
	private float length = 20.1f;
 
	public List<LightningConductor> targetConductors;
	
	private Transform _trans;

    /// <summary>
    /// Caches the transform on first use.
    /// </summary>
    public Transform trans {
        get {
            if (_trans == null) _trans = transform;
            return _trans;
        }
    }
 
    // Launch the inital attack
    void Start() {
		if(targetConductors.Count > 0) {
            StartCoroutine(DoLightning());
			
        }
    }
	
	IEnumerator DoLightning() {
		// Runs alongside this sequence, so the scale-up and the first wait both take travelTime.
		StartCoroutine(Travel());
		
		//do sfx  
		sfxplayer.PlayAsset(lightningSfx); 
		chargePlayer.PlayAsset(chargeSfx);	
		
		cameraSys = GameObject.FindWithTag("CameraSystem");
		CameraShaker camShake = cameraSys.GetComponent("CameraShaker") as CameraShaker;
		// One shake covers both the travel and the charge phases.
		camShake.Shake(.1f, 50, travelTime+lifeTime);
		
    	yield return new WaitForSeconds(travelTime); //travel process
		
		// Not awaited; the charge lasts lifeTime, which matches the wait below.
		StartCoroutine(ChargeEffect());
		 
	    yield return new WaitForSeconds(lifeTime); //delay between attack and lightning
		
		
		// Only the mesh renderers are hidden; the others, such as the electricity's particles, stay.
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach(Renderer render in renderers) {
			
			if(render is MeshRenderer) render.enabled = false;
			
		}
		
		camShake.Shake(.2f, 40, boltLifeTime);
		// Hands over to SpawnBolts, which destroys this object; the wait after it is the last step
		// of this coroutine.
		DoSpawnBolts();
		
		yield return new WaitForSeconds(boltLifeTime); //delay between lightning and death
	}
	
	IEnumerator ChargeEffect() {
		// Electricity emits only while the glow grows, then stops.
		electricity.emit = true;
		
		Transform glowTrans = glow.transform;
        Vector3 origGlowScale = glowTrans.localScale;
		glow.renderer.enabled = true;
		
		Timer t = new Timer(lifeTime);
		// Each frame while t holds, the glow grows from zero toward its original scale by
		// t.progress.
		while(t) {
			glowTrans.localScale = Vector3.Lerp(Vector3.zero, origGlowScale, t.progress);
			yield return null;
		}
		
		electricity.emit = false;
		
		yield return new WaitForSeconds(boltLifeTime * 0.5f);
		
	}
	
	/// <summary>
	/// Swells the glow to four times origGlowScale over half of boltLifeTime, then snaps it back.
	/// </summary>
	IEnumerator GlowBlast(Vector3 origGlowScale) {
		Transform glowTrans = glow.transform;
		
		Timer t = new Timer(boltLifeTime * 0.5f);
		while(t) {
			glowTrans.localScale = Vector3.Lerp(origGlowScale, origGlowScale * 4, t.progress);
			yield return null;
		}
		
		glowTrans.localScale = origGlowScale;
		
        yield return null;
	}
	
	IEnumerator FadeGlow() {
		Renderer rennie = glow.renderer;
		// The original tint is kept so it can be put back once the fade ends.
		Color glowOrigColor = rennie.material.GetColor("_TintColor");
		
		Timer t = new Timer(boltLifeTime);
		while(t) {
			// Keeps the RGB values and eases only the alpha from 1 down to 0 over boltLifeTime.
			rennie.material.SetColor("_TintColor", new Color(glowOrigColor.r, glowOrigColor.g, glowOrigColor.b, Mathf.Lerp(1, 0, EasingFunction.easeOut.Ease(t.progress))));
			yield return null;
		}
		
		rennie.enabled = false;
		// Restores the tint on the material after hiding the renderer.
		rennie.material.SetColor("_TintColor", glowOrigColor);
		
		yield return null;
	}
	
	IEnumerator Travel()
    {
        Timer t = new Timer(travelTime);
        while (t) {
			trans.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, t.progress);

            yield return null;
        }
		// Sets the exact final scale, since the last progress seen in the loop can be below 1.
		trans.localScale = Vector3.one;
    }

    public void DoSpawnBolts() {
        StartCoroutine(SpawnBolts());
		StartCoroutine(FadeGlow());
		
		// Vector3.one is passed as the base scale, not the glow's own scale.
		StartCoroutine(GlowBlast(Vector3.one));
    }

    public IEnumerator SpawnBolts() {
		// The blast sound plays before the empty check, so it plays even with no targets.
		AudioPlayer.Blast(blastSfx, trans.position);

        if(targetConductors.Count == 0) yield break;
        var damageInfo = new DamageInfo(DamageType.electrical, damage, caster);
        var arcs = new List<ElectricArc>();
        // Each conductor gets its own arc instance that aims at the conductor's cached transform
        // and starts at parent.
        foreach(LightningConductor hc in targetConductors) {
            var boltOb = Object.Instantiate(bolt, parent.position, trans.rotation) as GameObject;
            var bt = boltOb.GetComponent<ElectricArc>();
            arcs.Add(bt);
            bt.target = hc.cachedTransform;
            bt.parent = parent;
            bt.lifeTime = boltLifeTime;

            // Damage goes only to a Combatant above the conductor that has a CombatDamageCollider
            // below it; other conductors get an arc but no hit.
            var victim = Hierarchy.GetComponentInParents<Combatant>(hc.transform);
            if(victim != null) {
                var cdc = victim.GetComponentInChildren<CombatDamageCollider>();
                if(cdc != null) {
                    // Distance is measured from the caster, not from the rod.
                    var toTarget = cdc.transform.position - caster.cachedTransform.position;
                    // The bolt's travel time: 10 units at travelSpeed 20 gives 0.5 seconds.
                    var delay = toTarget.magnitude / travelSpeed;

                    var dinfo = damageInfo; //require allocator, local copy
                    // StartCoroutine by name takes a single argument, so the collider, damage and
                    // delay are bundled in a DamageDelay.
                    StartCoroutine("DelayedDamage",
                        new DamageDelay(cdc, dinfo, delay)
                    );
                }
            }
        }
        yield return new WaitForSeconds(boltLifeTime);
        // The arcs are destroyed explicitly, since they are separate instances.
        foreach(var arc in arcs) Destroy(arc.gameObject);
        Destroy(gameObject);
    }

    /// <summary>
    /// Bundles the arguments for one DelayedDamage run.
    /// </summary>
    struct DamageDelay {
        public CombatDamageCollider damageCollider;
        public DamageInfo damageInfo;
        public float delay;
        public DamageDelay(CombatDamageCollider damageCollider, DamageInfo damageInfo, float delay) {
            this.damageCollider = damageCollider;
            this.damageInfo = damageInfo;
            this.delay = delay;
        }
    }

    IEnumerator DelayedDamage(DamageDelay delayedDamage) {
        var t = new Timer(delayedDamage.delay);
        while(t) yield return null;
        // The hit is applied once, after the delay has passed.
        delayedDamage.damageCollider.GetHit(delayedDamage.damageInfo);
    }
	
	void Update(){

		trans.position = parent.position + length * Vector3.up;
		
	}
	
}
