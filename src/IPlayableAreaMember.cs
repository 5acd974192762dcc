/*
 * Contract for objects whose transform is exposed and whose position and forward direction can be
 * set.
 */
using UnityEngine;

public interface IPlayableAreaMember {
    Transform trans { get; }
    void SetPosition(Vector3 pos);
    void SetForward(Vector3 fwd);
}
