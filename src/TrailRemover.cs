/*
 * Destroys a weapon trail's object once the trail has emptied or maxLife seconds have passed. If
 * waitForActiveTrail is set, the countdown waits until the trail has a segment.
 */
using UnityEngine;
using System.Collections;

public class TrailRemover : MonoBehaviour {

    public WeaponTrailRenderer trail;
    public bool waitForActiveTrail = true;
    public float maxLife = 6f;

    void Start() {
        StartCoroutine(Run());
    }

    IEnumerator Run() {
        if (waitForActiveTrail) {
            while (trail.empty) yield return null;
        }
        // maxLife starts counting only after the optional wait has ended.
        var t = new Timer(maxLife);
        while (t && !trail.empty) yield return null;
        Destroy(trail.gameObject);
    }
}
