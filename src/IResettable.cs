/*
 * Single-method contract for objects exposing a Reset call.
 */
using UnityEngine;

public interface IResettable {
    void Reset();
}
