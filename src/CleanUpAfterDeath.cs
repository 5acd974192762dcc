using UnityEngine;
using System.Collections;

//Clean up a character after death.
//Destroy the whole object, remove renderer and colliders, spawn ragdoll before doing so.
public class CleanUpAfterDeath : MonoBehaviour
{
    //References
    public CharacterEvents characterEvents;
    public GameObject ragdoll;
    public Renderer renderer;
    public LightningConductor lightningConductor;

    //Configuration
    public float cleanupTime = 5;
    public float fadeTime = 3;

    void Start()
    {
        //Subscribe to getting hurt
        characterEvents.deathEvent.Subscribe((Die));
    }

    //Subscrided to DamageMessage
    public void Die(DamageInfo damageInfo)
    {
        //If there is no ragdoll prefab provided
        //Wait time before starting fade out
       if(ragdoll == null)
            StartCoroutine("WaitAndFadeOut");
        //else start the ragdoll routine
        else
            StartCoroutine(DoRagDoll(damageInfo));
    }

    //Destroy everything
	IEnumerator WaitAndFadeOut () 
    {

        //Wait for the clean up time
        yield return new WaitForSeconds(cleanupTime);

        //Initiate fade out
        PlaneShadowProjector psp = GetComponentInChildren<PlaneShadowProjector>();
        if(psp != null)
            Hierarchy.SafeDestroy(psp.gameObject);
        Renderer[] rennies = gameObject.GetComponentsInChildren<Renderer>();
        foreach(Renderer ren in rennies)
            FadeOutObject.DoFade(ren, fadeTime);
        
        //Wait for the fade out to finish
        Timer timer = new Timer(fadeTime + .05f);
        // The extra 0.05 s lets the fade finish before the object is destroyed.
        while(timer) { yield return null; }

        Hierarchy.SafeDestroy(gameObject);
    }


    //Wait for the clean up time before spawning ragdoll
    IEnumerator DoRagDoll(DamageInfo damageInfo)
    {
        RagdollReturner ragret = new RagdollReturner();
        // Yields until the ragdoll is built; the returner carries the result out of the coroutine.
        yield return Ragdoll.CreateAlignedRagdoll(gameObject, ragdoll, ragret);

        GameObject ragpop = ragret.ragdoll;
        InertRagdoll piet = ragpop.GetComponentInChildren<InertRagdoll>();
        Rigidbody bob = piet.baseBody;
        // The push is flattened to horizontal and scales with damage, e.g. 10 damage gives a force
        // of 3500.
        Vector3 forceVec = Math.FlattenY(damageInfo.impactInfo.impactVector).normalized * damageInfo.damage * 350;
        bob.AddForceAtPosition(forceVec, damageInfo.impactInfo.impactPoint);

        //Fix up the lightning conductor
        lightningConductor.transform.parent = piet.baseTransform;
        FollowBone fb = lightningConductor.gameObject.GetComponent<FollowBone>();
        if(damageInfo.damager != null && damageInfo.damager.combatantType == CombatantType.Player)
        {
            //Add orange glow to the ragdoll if the kill was done by player
            BasicHitFlash flash = ragpop.GetComponentInChildren<BasicHitFlash>();
            flash.Glow();
        }

        // FollowBone is removed so it no longer tracks the bone of the destroyed character.
        Destroy(fb);

        Hierarchy.SafeDestroy(gameObject);
    }

    public void CleanUp()
    {
        Hierarchy.SafeDestroy(gameObject);
    }
}
