/*
 * When no camera renders this object any more, asks the linked CleanUpAfterDeath to destroy its
 * game object.
 */
using UnityEngine;

public class CleanUpOnBecameInvisible : MonoBehaviour
{
    public CleanUpAfterDeath cleaner;

    void OnBecameInvisible()
    {
        cleaner.CleanUp();
    }
}
