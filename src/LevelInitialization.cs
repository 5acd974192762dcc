/*
 * On Awake, runs the Initialize of each non-null initializer in list order, one after another.
 * Every frame it publishes overall progress as the completed share plus the current initializer's
 * partial share. WaitUntilReady lets other code wait until every step has finished, using the
 * static instance, which is set when the run starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelInitialization : MonoBehaviour {
	public List<Initializer> initializers;
	public static LevelInitialization instance;

	[HideInInspector]
	public float progress;
	
	private bool ready;
	private float internalProgress;

	private Initializer current;
	
	void Awake(){
		StartCoroutine("Initialize");
		StartCoroutine( "UpdateProgress" );
	}

	IEnumerator Initialize(){
		internalProgress = 0f;
		instance = this;
		foreach( Initializer init in initializers ){
			if( init != null ){
				current = init;
				yield return StartCoroutine( init.Initialize() );
				yield return null;
			}
			// Null entries still add their share. Example: with 4 entries, each step adds 0.25.
			internalProgress += 1f / initializers.Count;
		}
		ready = true;
	}

	IEnumerator UpdateProgress(){
		while( !ready ){
			// Example: 4 initializers, 2 done and the current one reporting 0.5 give 0.5 + 0.25 ×
			// 0.5 = 0.625.
			progress = internalProgress + ( 1f / initializers.Count ) * current.progress;
			yield return null;
		}
		progress = 1f;
	}

	public static Coroutine WaitUntilReady(){
		if( instance != null ){
			return instance.StartCoroutine( instance.Wait() );
		}
		return null;
	}
	
	IEnumerator Wait(){
		while( !ready ){
			yield return null;
		}
	}
}
