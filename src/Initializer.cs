/*
 * Base for the startup steps that LevelInitialization runs in order. progress is 0 or 1 from
 * finished unless a subclass overrides it.
 */
using System.Collections;
using UnityEngine;

public abstract class Initializer : MonoBehaviour {
	public abstract bool finished { get; }

	public abstract IEnumerator Initialize();

	public virtual float progress {
		get {
			return finished ? 1f : 0f;
		}
	}
}
