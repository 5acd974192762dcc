/*
 * Flocking participant contract exposing position, influence range and state flags, and receiving
 * separate queue and repulsion forces.
 */
using UnityEngine;

public interface IFlockMember {
    GameObject connectedGameObject { get; }
    Vector3 position { get; }
    float influenceRange { get; }
    
    bool isActive { get; }
    bool removeFromFlock { get; set; }
    bool canBePushed { get; }
    
    void ApplyQueueForce(Vector3 force);
    void ApplyRepulseForce(Vector3 force);
}
