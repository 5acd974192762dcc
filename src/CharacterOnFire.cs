using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//OnFire makes FireEmitter and ParticleEmitters burst to life  
//and stop after certain time if they're triggered by certain DamageType

public class CharacterOnFire : MonoBehaviour
{
    // references
    public CharacterEvents characterEvents;
    public List<WaitAndStopEmit> emitterStoppers;

    // configuration 
    public DamageType triggeredBy = DamageType.environmental;
    public float autoShutDownTime = 3;

    void Start()
    {
        characterEvents.damageEvent.Subscribe(OnDamaged);        
    }

    //Called when CharacterEvents.DamageEvent mesage happens. Check it's DamageType
    public void OnDamaged(DamageInfo damageInfo)
    {
        // Only the configured damage type lights the emitters; other damage types leave them
        // alone.
        if(damageInfo.damageType == triggeredBy)
            StartEmitters(); 
    }


    //Ignite all stoppers and start the shut down sequence
    void StartEmitters()
    {
        //Stop the sleep timer if it is still running
        StopCoroutine("WaitAndStop");

        //Emitters turned back on
        foreach (WaitAndStopEmit _stopper in emitterStoppers)
            _stopper.StartUp();
        
        //Start new sleep countdow only if you want them to sleep
        if(autoShutDownTime > -1)
            StartCoroutine("WaitAndStop");        
    }

    //Wait for given time and then start emitter shutting down process    
    IEnumerator WaitAndStop()
    {
        Timer timer = new Timer(autoShutDownTime);
        // Timer is tested as a bool and stays true while its time has not run out.
        while(timer)
        {
            yield return null;
        }
        StopEmitters();
    }


    void StopEmitters()
    {
        foreach (WaitAndStopEmit _stopper in emitterStoppers)
            _stopper.ShutDown();
    }

    void Update()
    {
    }
}
