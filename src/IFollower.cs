/*
 * Contract for objects that follow a Transform and update on explicit request.
 */
using UnityEngine;

public interface IFollower {
    void Follow(Transform t);
    void StopFollowing();
    void PerformUpdate();
}
